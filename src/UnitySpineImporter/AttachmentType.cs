namespace UnitySpineImporter
{
    /// <summary>
    /// The kind of an Attachment; no kind is named by the code yet.
    /// </summary>
    public enum AttachmentType
    {
    }
}
