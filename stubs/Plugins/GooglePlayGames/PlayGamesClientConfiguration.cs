// Stand-in for the Google Play Games plugin: the client configuration and its builder, which hold
// no settings here. (src/GooglePlayGames/BasicApi/PlayGamesClientConfiguration.cs holds only a
// delegate of the plugin.)
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
