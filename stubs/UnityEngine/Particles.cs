// Stand-in of Unity's legacy particles (ParticleEmitter, EllipsoidParticleEmitter, ParticleAnimator):
// they keep their values; nothing is emitted.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize = 0.1f;
        public float maxSize = 0.1f;
    }

    public class EllipsoidParticleEmitter : ParticleEmitter
    {
    }

    public class ParticleAnimator : Component
    {
        public Color[] colorAnimation = new Color[5];
    }
}
