// The scenes of the game as the host builds them: per scene name, what the scene holds for the jobs.
using StandIn;

public static class Scenes
{
    public static void Register()
    {
    }
}
