/*
 * Data holder for a player's server and social identity, profile, game counts, points and online
 * status; the constructor sets empty or zero defaults.
 */
namespace SocialTypes
{
    public class User
    {  
        public string serverId;
        
        public string name; 
        
        public string photo;
        
        public int games;

        public int wins;
        
        public int losses;

        public int points;

        public bool appInstalled;

        public int social;

        public string socialId;

        public PlayerStatus onlineStatus;

        public User()
        {
            serverId = "0";
            name = string.Empty;
            photo = string.Empty;
            games = 0;
            wins = 0;
            losses = 0;
            points = 0;
            appInstalled = false;
            onlineStatus = PlayerStatus.Offline;

            // This replaces the "0" set above, so a new User ends with an empty serverId.
            serverId = string.Empty;
        }
    }
}
