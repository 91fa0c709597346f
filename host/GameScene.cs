namespace Host
{
    public static partial class Scenes
    {
        static void GameScene() { }
    }
}
