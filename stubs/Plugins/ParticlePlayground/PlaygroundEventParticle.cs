// Stand-in for Particle Playground's PlaygroundEventParticle: named only by the OnPlaygroundParticle delegate; holds nothing.
namespace ParticlePlayground
{
    public class PlaygroundEventParticle
    {
    }
}
