// Stand-in of UnityEngine.AnimationCurve and Keyframe: a curve through keys with tangents, evaluated
// as Unity does (cubic Hermite between keys, clamped outside them).
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        /// <summary>
        /// A public field that holds the very array it was given, unlike Unity's keys property,
        /// which hands out and stores copies; here, editing an element of that array changes the
        /// curve.
        /// </summary>
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe k0 = keys[i - 1];
                Keyframe k1 = keys[i];
                if (time > k1.time) continue;
                float dt = k1.time - k0.time;
                if (dt <= 0f) return k1.value;
                float t = (time - k0.time) / dt;
                float t2 = t * t;
                float t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * dt * k0.outTangent
                    + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
