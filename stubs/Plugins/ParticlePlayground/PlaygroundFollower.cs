// Stand-in for Particle Playground's PlaygroundFollower: named only by the OnPlaygroundFollower delegate; holds nothing.
namespace ParticlePlayground
{
    public class PlaygroundFollower
    {
    }
}
