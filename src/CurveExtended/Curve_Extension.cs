/*
 * Recomputes tangents of AnimationCurve keyframes from per-side tangent modes that are packed into
 * the non-public m_TangentMode field of Keyframe and read and written through reflection.
 * CurveExtension visits each key index in turn: for a Linear side it sets that tangent to the
 * slope toward the neighbouring key, and for a Smooth side it lets Unity smooth the key.
 * KeyframeUtil owns the bit layout: bit 0 is the broken flag, bits 1–2 hold the left (in) mode and
 * bits 3–4 the right (out) mode. Its setters take object so that FieldInfo.SetValue edits a boxed
 * Keyframe, which the caller then unboxes.
 */
using UnityEngine;
using System;

using System.Reflection;

namespace CurveExtended
{
    #region curve_link

    public static class CurveExtension
    {
        /// <summary>
        /// Only tangents change here, never times or values, so a linear slope computed for one key
        /// is not affected by updates made to earlier keys.
        /// </summary>
        public static void UpdateAllLinearTangents(this AnimationCurve curve)
        {
            for (int i = 0; i < curve.keys.Length; i++)
            {
                UpdateTangentsFromMode(curve, i);
            }
        }

        /// <summary>
        /// An index outside 0..length-1 returns without doing anything.
        /// </summary>
        public static void UpdateTangentsFromMode(AnimationCurve curve, int index)
        {
            if (index < 0 || index >= curve.length)
            {
                return;
            }

            // Keyframe is a struct, so this is a copy, and each change only reaches the curve
            // through MoveKey.
            Keyframe key = curve[index];

            // Update in tangent if set as "linear"

            if (KeyframeUtil.GetKeyTangentMode(key, 0) == TangentMode.Linear && index >= 1)
            {
                // The first key has no left neighbour, so the index >= 1 guard skips it. For
                // example, a previous key at (0, 0) and this key at (2, 4) give an in tangent of
                // (4 - 0) / (2 - 0) = 2.
                key.inTangent = CalculateLinearTangent(curve, index, index - 1);
                curve.MoveKey(index, key);
            }

            // Update out tangent if set as "linear"

            if (KeyframeUtil.GetKeyTangentMode(key, 1) == TangentMode.Linear && index + 1 < curve.length)
            {
                // The local key still carries the in tangent set above, so this second MoveKey
                // keeps both tangents. The last key has no right neighbour and is skipped.
                key.outTangent = CalculateLinearTangent(curve, index, index + 1);
                curve.MoveKey(index, key);
            }

            // Apply smoothing to keyframe if in or out are marked smooth

            if (KeyframeUtil.GetKeyTangentMode(key, 0) == TangentMode.Smooth || KeyframeUtil.GetKeyTangentMode(key, 1) == TangentMode.Smooth)
            {
                // Smoothing runs after any linear updates and uses weight 0.
                curve.SmoothTangents(index, 0);
            }
        }

        public static float CalculateLinearTangent(AnimationCurve curve, int index, int toIndex)
        {
            // The formula gives the same result whichever key comes first in time, so the same
            // expression works for both the in and the out tangent.
            return (curve[index].value - curve[toIndex].value) / (curve[index].time - curve[toIndex].time);
        }
    }

    #endregion

    public class KeyframeUtil
    {

        public static Keyframe GetNew(float time, float value, TangentMode leftAndRight)
        {
            return GetNew(time, value, leftAndRight, leftAndRight);
        }

        /// <summary>
        /// Every key it creates is marked broken, which lets the left and right modes be stored
        /// separately. A Stepped side gets an infinite tangent.
        /// </summary>
        public static Keyframe GetNew(float time, float value, TangentMode left, TangentMode right)
        {
            // The key is boxed so that the reflection setters below edit this one boxed instance.
            // The cast further down unboxes a copy that carries their changes.
            object key = new Keyframe(time, value);
            KeyframeUtil.SetKeyBroken(key, true);

            KeyframeUtil.SetKeyTangentMode(key, 0, left);
            KeyframeUtil.SetKeyTangentMode(key, 1, right);

            Keyframe keyframe = (Keyframe)key;

            if (left == TangentMode.Stepped)
            {
                keyframe.inTangent = float.PositiveInfinity;
            }
            if (right == TangentMode.Stepped)
            {
                keyframe.outTangent = float.PositiveInfinity;
            }

            return keyframe;
        }

        public static void SetKeyTangentMode(object keyframe, int leftRight, TangentMode mode)
        {
            Type kfType = typeof(Keyframe);

            FieldInfo tangentModeField = kfType.GetField("m_TangentMode", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            int value = (int)tangentModeField.GetValue(keyframe);

            if (leftRight == 0)
            {
                // Clearing mask 6 empties bits 1–2 before the shifted mode is ORed in, so each
                // side holds mode values 0 to 3. For example, a value of 1 (broken only) with a
                // mode whose int value is 1 becomes 1 | 2 = 3.
                value &= ~6;
                value |= (int)mode << 1;
            }
            else
            {
                value &= ~24;
                value |= (int)mode << 3;
            }

            tangentModeField.SetValue(keyframe, value);

            // The mode is read back from the written value, and a mismatch is only logged.
            if (GetKeyTangentMode(value, leftRight) != mode)
            {
                Debug.Log("bug");
            }
        }

        /// <summary>
        /// Decodes a raw m_TangentMode int using the same masks and shifts as SetKeyTangentMode.
        /// </summary>
        public static TangentMode GetKeyTangentMode(int tangentMode, int leftRight)
        {
            if (leftRight == 0)
            {
                return (TangentMode)((tangentMode & 6) >> 1);
            }
            return (TangentMode)((tangentMode & 24) >> 3);
        }

        /// <summary>
        /// GetValue receives a boxed copy of the key, so this overload only reads.
        /// </summary>
        public static TangentMode GetKeyTangentMode(Keyframe keyframe, int leftRight)
        {
            Type kfType = typeof(Keyframe);

            FieldInfo tangentModeField = kfType.GetField("m_TangentMode", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            int value = (int)tangentModeField.GetValue(keyframe);

            if (leftRight == 0)
            {
                return (TangentMode)((value & 6) >> 1);
            }
            return (TangentMode)((value & 24) >> 3);
        }

        public static void SetKeyBroken(object keyframe, bool broken)
        {
            Type kfType = typeof(Keyframe);

            FieldInfo tangentModeField = kfType.GetField("m_TangentMode", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            int value = (int)tangentModeField.GetValue(keyframe);

            if (broken)
            {
                // Bit 0 is the broken flag. It is set or cleared without touching the mode bits.
                value |= 1;
            }
            else
            {
                value &= ~1;
            }

            tangentModeField.SetValue(keyframe, value);
        }

        public static Boolean isKeyBroken(object keyframe)
        {
            Type kfType = typeof(Keyframe);

            FieldInfo tangentModeField = kfType.GetField("m_TangentMode", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            int value = (int)tangentModeField.GetValue(keyframe);

            return (value & 1) != 0;
        }
    }
}
