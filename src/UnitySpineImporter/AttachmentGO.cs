/*
 * Serializable containers for skin, slot and attachment objects, with name-based lookups. Lookup
 * dictionaries marked NonSerialized are not saved by Unity and start out null, so they are built
 * lazily from the serialized arrays on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace UnitySpineImporter
{

	public class AttachmentGOByName : Dictionary<string,GameObject>
	{}

	public class AttachmentGOByNameBySlot : Dictionary<string,AttachmentGOByName>
	{

		/// <summary>
		/// Returns null when either the slot or the attachment name is missing.
		/// </summary>
		public GameObject tryGetValue(string slotName, string attachmentName)
		{
			if (ContainsKey(slotName) && this[slotName].ContainsKey(attachmentName))
				return this[slotName][attachmentName];

			return null;
		}

		/// <summary>
		/// Dictionary.Add throws if the slot already holds that attachment name.
		/// </summary>
		public void add(string slotName, string attachmentName, GameObject attachmentGO)
		{
			if (ContainsKey(slotName))
			{
				this[slotName].Add(attachmentName,attachmentGO);
			}
			else
			{
				AttachmentGOByName attachmentGOByName = new AttachmentGOByName();
				attachmentGOByName.Add(attachmentName,attachmentGO);
				Add(slotName,attachmentGOByName);
			}
		}
	}

	[Serializable]
	public class SkinSlot
	{
		public string name;
		public GameObject gameObject;

		public SkinSlotAttachment[] attachments;

		[NonSerialized]
		Dictionary<string, SkinSlotAttachment> _attachments;

		/// <summary>
		/// The cache is built once. It throws KeyNotFoundException for an unknown name, and
		/// containsAttachment can be used to check first.
		/// </summary>
		public SkinSlotAttachment this[string attachmentName]
		{
			get
			{
				if (_attachments == null)
					resetCache();

				return _attachments[attachmentName];
			}
		}

		/// <summary>
		/// Rebuilds the cache from attachments. Call it after changing that array, or lookups keep
		/// using the old contents. A duplicate name throws.
		/// </summary>
		public void resetCache()
		{
			_attachments = new Dictionary<string, SkinSlotAttachment>();

			for (int i = 0; i < attachments.Length; i++)
			{
				_attachments.Add(attachments[i].name, attachments[i]);
			}
		}

		public bool containsAttachment(string attachmentName)
		{
			if (_attachments == null)
			{
				resetCache();
			}

			return _attachments.ContainsKey(attachmentName);
		}
	}

	[Serializable]
	public class SkinSlotAttachment 
	{
		public string name;
		public GameObject gameObject;
		public SpriteRenderer sprite;
		public string ObPath;
	}

	[Serializable]
	public class SkinSlotGO
	{
		public GameObject attachmentGO;
		public SpriteRenderer[] innerSprites;

		[NonSerialized]
		Dictionary<string, SpriteRenderer> _spriteByName;
		/// <summary>
		/// Keyed by each SpriteRenderer's object name and built on first access. Duplicate names
		/// throw.
		/// </summary>
		public Dictionary<string,SpriteRenderer> spriteByName
		{
			get
			{
				if (_spriteByName == null)
				{
					_spriteByName = new Dictionary<string, SpriteRenderer>();
					for (int i = 0; i < innerSprites.Length; i++)
					{
						_spriteByName.Add(innerSprites[i].name, innerSprites[i]);
					}
				}
				return _spriteByName;
			}
		}
	}


	[Serializable]
	public class Attachment 
	{
		public string name;
		public AttachmentType type;
		public GameObject gameObject;

		public Attachment (string name, AttachmentType type, GameObject gameObject)
		{
			this.name = name;
			this.type = type;
			this.gameObject = gameObject;
		}
	}
}
