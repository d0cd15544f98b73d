/*
 * Static, publicly writable configuration strings: game and push ids, Java class names for the
 * Android bridge, social application ids, and push and wall-post texts that the rest of the
 * program reads.
 */
using UnityEngine;

public class PluginDefine : MonoBehaviour
{        
    public static string gameId = "5";
    /// <summary>
    /// Two ids joined by a comma, unlike the single id in gameId.
    /// </summary>
    public static string pushGameId = "5,6";
    
    public static string socialClassName = "com.dortador.social.SocialProxy";
    /// <summary>
    /// PluginMessageReciever.Awake uses this to build its AndroidJavaClass and register for
    /// messages, and inicializeBurstly passes it to AndroidJNI.FindClass. It must therefore be the
    /// full name of the Java class that declares those static methods.
    /// </summary>
    public static string mainClassName = "com.dortador.testC2DM.MainActivity";
    
    public static string fbApplicationId = "YOUR_FACEBOOK_APP_ID";
    public static string vkApplicationId = "YOUR_VK_APP_ID";

    // !!!!!!!!!!!!     Push defines     !!!!!!!!!!!!!!
    public static string iOsMessage = "{\"aps\":{\"alert\":\"This is some fany message.\",\"badge\":1},\"inviter\":\"P120\" }";
    public static string androidMessage = "Hello";
    public static string androidTitle = "iChapai";
    public static string androidType = "notify";

    // !!!!!!!!!!!!     Fb wall post     !!!!!!!!!!!!!!
    public static string FB_WALL_LINK = "http://www.game-studio.example";
    public static string FB_WALL_PICTURE = "http://www.game-studio.example/images/logo.png";
    public static string FB_WALL_NAME = "Curlling";
    public static string FB_WALL_CAPTION = "Caption for wall";
    public static string FB_WALL_DESCRIPTION = "Description";

    // !!!!!!!!!!!!     Fb wall post with friend     !!!!!!!!!!!!!!
    public static string FB_FRIEND_WALL_LINK = "http://www.game-studio.example";
    /// <summary>
    /// The friend wall post has the same link and picture as the plain wall post but its own
    /// caption and description.
    /// </summary>
    public static string FB_FRIEND_WALL_PICTURE = "http://www.game-studio.example/images/logo.png";
    public static string FB_FRIEND_WALL_NAME = "Curlling";
    public static string FB_FRIEND_WALL_CAPTION = "Caption for friend wall";
    public static string FB_FRIEND_WALL_DESCRIPTION = "Play that game";

    // !!!!!!!!!!!!     Vk wall post     !!!!!!!!!!!!!!
    public static string VK_WALL_LINK = "http://www.game-studio.example";
    
    // !!!!!!!!!!!!     Vk wall post with friend     !!!!!!!!!!!!!!
    public static string VK_FRIEND_WALL_LINK = "http://www.game-studio.example";
}
