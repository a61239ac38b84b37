// Stand-in for Particle Playground's PlaygroundEventTrailPoint: named only by the OnPlaygroundTrailPoint delegate; holds nothing.
namespace ParticlePlayground
{
    public class PlaygroundEventTrailPoint
    {
    }
}
