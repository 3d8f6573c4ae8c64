/*
 * Checks two helper libraries against small hand-built inputs. The curve tests build keyframes
 * with KeyframeUtil.GetNew, run the CurveExtension tangent updates, and compare the results with
 * slopes worked out by hand. One test sets modes and the broken flag and reads them back,
 * including through a boxed key. The importer tests fill name lookups keyed by slot and attachment
 * and probe hits, misses and repeated names.
 */
using System;
using System.Collections.Generic;
using CurveExtended;
using UnitySpineImporter;
using UnityEngine;
using Xunit;

public class CurveExtendedTests
{
    [Fact]
    public void LinearTangentsTakeTheSlopesToTheNeighbours()
    {
        // Keys sit at (0,0), (1,2) and (3,3). The slope into the middle key is 2/1 = 2 and the
        // slope out of it is (3-2)/(3-1) = 0.5. The expected tangents below are these slopes, with
        // 0 on the outer side of each end key.
        AnimationCurve curve = new AnimationCurve(
            KeyframeUtil.GetNew(0, 0, TangentMode.Linear),
            KeyframeUtil.GetNew(1, 2, TangentMode.Linear),
            KeyframeUtil.GetNew(3, 3, TangentMode.Linear));

        curve.UpdateAllLinearTangents();

        Assert.Equal(0, curve[0].inTangent);
        Assert.Equal(2, curve[0].outTangent);
        Assert.Equal(2, curve[1].inTangent);
        Assert.Equal(0.5f, curve[1].outTangent);
        Assert.Equal(0.5f, curve[2].inTangent);
        Assert.Equal(0, curve[2].outTangent);
    }

    [Fact]
    public void AnOutOfRangeIndexIsIgnoredAndASmoothKeyIsSmoothed()
    {
        AnimationCurve curve = new AnimationCurve(
            KeyframeUtil.GetNew(0, 0, TangentMode.Linear),
            KeyframeUtil.GetNew(1, 2, TangentMode.Smooth),
            KeyframeUtil.GetNew(2, 6, TangentMode.Linear));

        // Indices -1 and 3 lie outside the three keys, so the middle key's inTangent must still be
        // 0 after both calls.
        CurveExtension.UpdateTangentsFromMode(curve, -1);
        CurveExtension.UpdateTangentsFromMode(curve, 3);
        Assert.Equal(0, curve[1].inTangent);

        // The smooth middle key takes the slope between its neighbours, (6-0)/(2-0) = 3, on both
        // of its sides.
        CurveExtension.UpdateTangentsFromMode(curve, 1);
        Assert.Equal(3, curve[1].inTangent);
        Assert.Equal(3, curve[1].outTangent);
    }

    [Fact]
    public void ModesAndTheBrokenBitReadBack()
    {
        // Giving different in and out modes marks the key broken, and the stepped out side reads
        // back as an infinite tangent.
        Keyframe key = KeyframeUtil.GetNew(0, 1, TangentMode.Linear, TangentMode.Stepped);

        Assert.True(KeyframeUtil.isKeyBroken(key));
        Assert.Equal(TangentMode.Linear, KeyframeUtil.GetKeyTangentMode(key, 0));
        Assert.Equal(TangentMode.Stepped, KeyframeUtil.GetKeyTangentMode(key, 1));
        Assert.Equal(0, key.inTangent);
        Assert.Equal(float.PositiveInfinity, key.outTangent);

        // The setters take object, so they change this box. Boxing copies the struct, so key keeps
        // its old flags, and the checks that follow read from the box.
        object boxed = key;
        KeyframeUtil.SetKeyBroken(boxed, false);
        KeyframeUtil.SetKeyTangentMode(boxed, 0, TangentMode.Smooth);
        Assert.False(KeyframeUtil.isKeyBroken(boxed));
        Assert.Equal(TangentMode.Smooth, KeyframeUtil.GetKeyTangentMode((Keyframe)boxed, 0));
        Assert.Equal(TangentMode.Stepped, KeyframeUtil.GetKeyTangentMode((Keyframe)boxed, 1));
    }
}

public class SpineImporterTests
{
    [Fact]
    public void AttachmentsAreFoundBySlotAndName()
    {
        GameObject sword = new GameObject("sword");
        AttachmentGOByNameBySlot bySlot = new AttachmentGOByNameBySlot();
        bySlot.add("hand", "sword", sword);
        bySlot.add("hand", "shield", new GameObject("shield"));
        Assert.Same(sword, bySlot.tryGetValue("hand", "sword"));

        SkinSlot slot = new SkinSlot { attachments = new[] { new SkinSlotAttachment { name = "sword" } } };
        Assert.True(slot.containsAttachment("sword"));
        Assert.False(slot.containsAttachment("bow"));
        Assert.Equal("sword", slot["sword"].name);

        SpriteRenderer sprite = new GameObject("blade").AddComponent<SpriteRenderer>();
        SkinSlotGO slotGO = new SkinSlotGO { innerSprites = new[] { sprite } };
        // spriteByName is keyed by each renderer's GameObject name, which is blade here.
        Assert.Same(sprite, slotGO.spriteByName["blade"]);
    }

    [Fact]
    public void AMissingSlotOrAttachmentGivesNullAndARepeatedNameThrows()
    {
        AttachmentGOByNameBySlot bySlot = new AttachmentGOByNameBySlot();
        bySlot.add("hand", "sword", new GameObject("sword"));

        Assert.Null(bySlot.tryGetValue("foot", "sword"));
        Assert.Null(bySlot.tryGetValue("hand", "bow"));
        // A second add of the same name in the same slot throws rather than replacing the first
        // entry.
        Assert.Throws<ArgumentException>(() => bySlot.add("hand", "sword", new GameObject("again")));
        // Unlike tryGetValue, the SkinSlot indexer throws when no attachment carries the requested
        // name.
        Assert.Throws<KeyNotFoundException>(() => new SkinSlot { attachments = new SkinSlotAttachment[0] }["sword"]);
    }
}
