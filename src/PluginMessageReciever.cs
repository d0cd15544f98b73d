using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plugin message reciever.
/// </summary>
public class PluginMessageReciever : MonoBehaviour 
{   
    /// <summary>
    /// Set in Awake and used by getTimeFromServer to run its coroutine; that call fails if no
    /// instance has woken yet.
    /// </summary>
    private static PluginMessageReciever instance;

    #region AndroidFields

    /// <summary>
    /// The is need use android plugin.
    /// </summary>
    public static bool isNeedUseAndroidPlugin = true;

    /// <summary>
    /// The main class.
    /// </summary>
    public static AndroidJavaClass MainClass;

    #endregion AndroidFields
    
    #region AdvertisingFields

    /// <summary>
    /// With the max at zero, showInterstitialScreen arms no cooldown, so every call reaches the
    /// native side.
    /// </summary>
    static float interstitialMaxDelayTime = 0f;
    static float interstitialDelayTime = 0f;

    #endregion AdvertisingFields

    
    #region PurchaseFields
    
    /// <summary>
    /// The use server purchase validation.
    /// </summary>
    static bool useServerPurchaseValidation = true;

    /// <summary>
    /// The server purchase validation URL.
    /// </summary>
    static string serverPurchaseValidationUrl = "http://203.0.113.10/checkpurchase/sandbox_check_service.php";

    #endregion PurchaseFields

    #region SocialFields
    
    /// <summary>
    /// The URL_GET_TIME.
    /// </summary>
     static string URL_GET_TIME = "http://203.0.113.10/time.php";

    #endregion SocialFields
    
    #region SelfFields

    /// <summary>
    /// The open web window receiver.
    /// </summary>
    static SocialTypes.ErrorReceiver openWebWindowReceiver = null;

    /// <summary>
    /// The alert call back.
    /// </summary>
    static SocialTypes.DialogReceiver alertCallBack = null;
    
    /// <summary>
    /// The purchase call back.
    /// </summary>
    static SocialTypes.ErrorReceiver purchaseCallBack = null;
    
    /// <summary>
    /// The max rate show count.
    /// </summary>
    static int maxRateShowCount = 3;

    /// <summary>
    /// The current time.
    /// </summary>
    public static DateTime currentTime = DateTime.Now;

    /// <summary>
    /// The get time request.
    /// </summary>
    static SocialTypes.Receiver getTimeRequest = null;

    #endregion SelfFields
    
    #region Messages

    /// <summary>
    /// Processes the message from java.
    /// </summary>
    /// <param name='message'>
    /// Message.
    /// </param>
    public void ProcessMessageFromJava(string message)
    {
        // Called by the Java side through UnitySendMessage, using the object name and method
        // registered in Awake.
        Debug.Log(message);
        // Message names must match the strings the Java side sends exactly; an unknown name is
        // only logged.
        switch(message)
        {
            case "NeedExitProgram":
                Application.Quit();
                break;
        
            case "NeedResetStatistic":
                // Throws if no object named MainMenuSceneManager exists in the loaded scene.
                GameObject.Find("MainMenuSceneManager").SendMessage("ResetStatistic");
                break;

            case "WebWindowClosed":
                if(openWebWindowReceiver != null)
                {
                    openWebWindowReceiver(SocialTypes.CatchedErrors.Cancel);
                }
                break;

            case "WebWindowError":
                if(openWebWindowReceiver != null)
                {
                    openWebWindowReceiver(SocialTypes.CatchedErrors.NetworkError);
                }
                break;

            case "RateOk":
                // Writing the maximum count makes askUserAboutRateGame return early from now on.
                PlayerPrefs.SetInt("RateShowCount", maxRateShowCount);
                // Forwarded to a rateDialog handler on this same object; SendMessage reports an
                // error if no component has one.
                gameObject.SendMessage("rateDialog", message);
                Debug.Log("Rate success");
                break;
            
            case "RateCancel":
                gameObject.SendMessage("rateDialog", message);
                Debug.Log("Rate canceled");
                break; 

            case "okDialog":
                if(alertCallBack != null)
                {
                    alertCallBack(SocialTypes.Answers.Ok);
                }
                break;
            
            case "cancelDialog":
                if(alertCallBack != null)
                {
                    alertCallBack(SocialTypes.Answers.Cancel);
                }
                break;

// Purchases
            case "PurchaseComplete":
                // Skipped under server validation, because success then comes from
                // PurchaseValidationSucceed.
                if(!useServerPurchaseValidation && purchaseCallBack != null)
                {
                    purchaseCallBack(SocialTypes.CatchedErrors.None);
                }
                break;
        
            case "RestoredPurchaseComplete":
                if(!useServerPurchaseValidation && purchaseCallBack != null)
                {
                    // A restored purchase is reported as Duplication, not None, so the caller can
                    // tell it from a new buy.
                    purchaseCallBack(SocialTypes.CatchedErrors.Duplication);
                }
                break;
        
            case "TransactionRestored":
               if(!useServerPurchaseValidation && purchaseCallBack != null)
                {
                    purchaseCallBack(SocialTypes.CatchedErrors.None);
                }
                break;
        
            case "CantMakePurchase":
                if(purchaseCallBack != null)
                {
                    purchaseCallBack(SocialTypes.CatchedErrors.PermissionError);
                }
                break;
        
            case "TransactionCanceled":
                if(purchaseCallBack != null)
                {
                    purchaseCallBack(SocialTypes.CatchedErrors.Cancel);
                }
                break;
        
            case "TransactionError":
                if(purchaseCallBack != null)
                {
                    purchaseCallBack(SocialTypes.CatchedErrors.NetworkError);
                }
                break;
        
            case "TransactionUnknownError":
                if(purchaseCallBack != null)
                {
                    purchaseCallBack(SocialTypes.CatchedErrors.NetworkError);
                }
                break;

// Restore purchase messages

            case "RestoreTransactionSuccess":
                if(purchaseCallBack != null)
                {
                    purchaseCallBack(SocialTypes.CatchedErrors.None);
                }
                break;

            case "RestoreTransactionError":
                if(purchaseCallBack != null)
                {
                    purchaseCallBack(SocialTypes.CatchedErrors.NetworkError);
                }
                break;

// Check purchase by server validation messages

            case "PurchaseValidationSucceed":
                if(useServerPurchaseValidation && purchaseCallBack != null)
                {
                    purchaseCallBack(SocialTypes.CatchedErrors.None);
                }
                break;

            case "PurchaseValidationDenied":
                if(useServerPurchaseValidation && purchaseCallBack != null)
                {
                    purchaseCallBack(SocialTypes.CatchedErrors.PermissionError);
                }
                break;

            case "PurchaseValidationError":
                // Unlike Succeed and Denied, a validation error reaches the callback whether
                // validation is on or off.
                if(purchaseCallBack != null)
                {
                    purchaseCallBack(SocialTypes.CatchedErrors.NetworkError);
                }
                break;
        }

        Debug.Log("Message from natinve recieved: " + message);
    }
    
    #endregion Messages
       
    #region Rate methods

    /// <summary>
    /// Sets the rate link.
    /// </summary>
    public static void setRateLink(string newRateUrl)
    {
        Debug.Log("Try set rate link");
        if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
        {
            MainClass.CallStatic ("setRateLink", newRateUrl);
        }
    }

    #endregion Rate methods
    
    #region Push methods
    
    /// <summary>
    /// On recieve push message.
    /// </summary>
    /// <param name='inviterIndex'>
    /// Inviter index.
    /// </param>
    private void onReceivePushMessage(string inviterIndex)
    {
    }

    #endregion Push meyhods

    #region Purchases methods

    /// <summary>
    /// Checks the purchased item.
    /// </summary>
    /// <returns>
    /// <c>true</c>, if purchased item was checked, <c>false</c> otherwise.
    /// </returns>
    /// <param name='itemId'>
    /// Item identifier.
    /// </param>
    /// <param name='callBack'>
    /// Call back.
    /// </param>
    public static bool checkPurchasedItem(string itemId, SocialTypes.ErrorReceiver callBack = null)
    {
        // Stays false when not on Android or the plugin is off, so the item is treated as not
        // owned.
        bool haveProduct = false;

        Debug.Log("Try check " + itemId);

        if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
        {
            haveProduct = MainClass.CallStatic<bool>("checkPurchasedItem", itemId);
        }

        return haveProduct;
    }
    
    /// <summary>
    /// Purchases the item.
    /// </summary>
    /// <param name='itemId'>
    /// Item identifier.
    /// </param>
    /// <param name='message'>
    /// Message.
    /// </param>
    /// <param name='callBack'>
    /// Call back.
    /// </param>
    public static void purchaseItem(string itemId, string message = "", SocialTypes.ErrorReceiver callBack = null)
    {
        // Only one purchase callback is kept; a new purchase or restore replaces any earlier
        // pending one.
        purchaseCallBack = callBack;
        Debug.Log("purchase Item");

        if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
        {
            MainClass.CallStatic("buyItem", itemId);
        }
    }

    /// <summary>
    /// Restores the transaction.
    /// </summary>
    /// <param name='message'>
    /// Message.
    /// </param>
    /// <param name='callBack'>
    /// Call back.
    /// </param>
    public static void restoreTransaction(string message = "", SocialTypes.ErrorReceiver callBack = null)
    {
        // Only the callback is stored; nothing is sent to the native side here.
        purchaseCallBack = callBack;
        Debug.Log("restoring transaction");
    }

    /// <summary>
    /// Restores the purchased items.
    /// </summary>
    /// <param name='callBack'>
    /// Call back.
    /// </param>
    public static bool restoreAllPurchasedItems(SocialTypes.ErrorReceiver callBack = null)
    {
        purchaseCallBack = callBack;
        if(PluginMessageReciever.isNeedUseAndroidPlugin && Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("Try first restore");
            MainClass.CallStatic("restoreAllPurchasedItems");
            return true;
        }

        return false;
    }
   
    /// <summary>
    /// Always returns false.
    /// </summary>
    public static bool isSubscriptionNotExpired(string subscriptionName)
    {
        bool isSubscribed = false;
        return isSubscribed;
    }   
    
    public static void addSubscriptionDate(string subscriptionName, DateTime time)
    {
    }
    
    /// <summary>
    /// Clears the purchased item list.
    /// </summary>
    public static void clearPurchasedItemList()
    {
    }
    
    /// <summary>
    /// Updates the subscription.
    /// </summary>
    /// <param name='subscriptionName'>
    /// Subscription name.
    /// </param>
    /// <param name='callBack'>
    /// Call back.
    /// </param>
    public static void updateSubscription(string subscriptionName, SocialTypes.ErrorReceiver callBack = null)
    {
        purchaseCallBack = callBack;
    }
    
    /// <summary>
    /// Clears the subscription list.
    /// </summary>
    public static void clearSubscriptionList()
    {
    }
    
    #endregion Purchases methods

    #region Misc methods
    
    /// <summary>
    /// Gets the ios settings language.
    /// </summary>
    /// <returns>
    /// The ios settings language.
    /// </returns>
    private static string getIosSettingsLanguage()
    {
        string locale = Application.systemLanguage.ToString();
        return locale;
    }
    
    /// <summary>
    /// Get user locale.
    /// </summary>
    /// <returns>
    /// The locale.
    /// </returns>
    public static string getLocale()
    {
        // The mapping below is the fallback; on Android it is replaced by the native language
        // string.
        string locale = Application.systemLanguage.ToString();

        switch(locale)        
        {
            case "Russian":
            locale = "ru";
            break;

            case "English":
            locale = "en";
            break;

            case "French":
            locale = "fr";
            break;
            
            case "German":
            locale = "de";
            break;
            
            // Any language not listed above falls back to English.
            default:
            locale = "en";
            break;
        }

        if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
        {
            // Whatever the native getLanguage returns is used as-is, with no mapping to the codes
            // above.
            locale =  MainClass.CallStatic<string>("getLanguage");
        }

        return locale;
    }
    
    /// <summary>
    /// Sets the ios settings language.
    /// </summary>
    /// <param name='language'>
    /// Language.
    /// </param>
    public static void setIosSettingsLanguage(string language)
    {
    }
    
    /// <summary>
    /// Gets the prefence.
    /// </summary>
    /// <returns>
    /// The prefence.
    /// </returns>
    /// <param name='key'>
    /// Key.
    /// </param>
    public static string getPrefence(string key)
    {
        string resultValue = String.Empty;
        return resultValue;
    }
    
    /// <summary>
    /// Sets the prefence.
    /// </summary>
    /// <param name='key'>
    /// Key.
    /// </param>
    /// <param name='value'>
    /// Value.
    /// </param>
    public static void setPrefence(string key, string value)
    {
    }
    
    /// <summary>
    /// Checks whether the network is available.
    /// </summary>
    /// <returns>
    /// The is network available.
    /// </returns>       
    public static bool isNetworkAvailable()
    {
        bool isAvailable = false;

        if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
        {
            isAvailable =  MainClass.CallStatic<bool>("isNetworkAvailable");
        }

        return isAvailable;
    }

    /// <summary>
    /// Opens the NOOK shop for the given EAN.
    /// </summary>
    /// <returns>
    /// The result returned by the native side.
    /// </returns>
    /// <param name='szEAN'>
    /// EAN of the product.
    /// </param>
    public static int s3eDSUtilsGotoNOOKShop(string szEAN)
    {
        int result = 0;
        if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
        {
            result =  MainClass.CallStatic<int>("s3eDSUtilsGotoNOOKShop", szEAN);
        }

        return result;
    }

    /// <summary>
    /// Gets the server time.
    /// </summary>
    /// <returns>
    /// The server time.
    /// </returns>
    static IEnumerator getServerTime()
    {
        // Runs as a coroutine because WWW completes asynchronously; the yield waits for the
        // response.
        WWW request = new WWW(SocialFacade.atServer(URL_GET_TIME));
        yield return request;

        if(request.error == null)
        {
            // An answer that is not a date keeps the earlier time.
            DateTime parsed;
            if(DateTime.TryParse(request.text, out parsed)) currentTime = parsed;
        }

        Debug.Log(currentTime.ToString());
        // The callback runs even when the request fails, so receivers cannot assume the time was
        // refreshed.
        if(getTimeRequest != null)
        {
            getTimeRequest();
        }
    }

    /// <summary>
    /// Gets the time from server.
    /// </summary>
    /// <param name='timeRequestFunction'>
    /// Time request function.
    /// </param>
    public static void getTimeFromServer(SocialTypes.Receiver timeRequestFunction = null)
    {
        getTimeRequest = timeRequestFunction;
        // A new call replaces any pending callback, but each call starts its own request.
        instance.StartCoroutine(getServerTime());
    }

    /// <summary>
    /// Gets the name of the bundle.
    /// </summary>
    /// <returns>
    /// The bundle name.
    /// </returns>
    public static string getBundleName()
    {
        // Default used off Android or when the plugin is off.
        string bundleName = "com.dortador.application";

        if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
        {
            bundleName = MainClass.CallStatic<string>("getPackageNameFunc");
        }

        return bundleName;
    }

    /// <summary>
    /// Opens the web window.
    /// </summary>
    /// <param name='url'>
    /// URL.
    /// </param>
    /// <param name='callBack'>
    /// Call back.
    /// </param>
    public static void openWebWindow(string url, SocialTypes.ErrorReceiver callBack = null)
    {
        Debug.Log("Try open more games window");
        openWebWindowReceiver = callBack;

            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("openMoreGamesWindow", url);
            }
    }
    
    /// <summary>
    /// Asks the user about exit.
    /// </summary>
    public static void askUserAboutExit()
    {
        Debug.Log("Try show exit dialog");
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("showExitQuery", Application.systemLanguage.ToString());
            }
    }  
    
    /// <summary>
    /// Shows the alert.
    /// </summary>
    /// <param name='title'>
    /// Title.
    /// </param>
    /// <param name='message'>
    /// Message.
    /// </param>
    /// <param name='buttonTitle'>
    /// Button title.
    /// </param>
    /// <param name='callBack'>
    /// Call back.
    /// </param>
    public static void showAlert(string title, string message, string buttonTitle, SocialTypes.DialogReceiver callBack = null)
    {
        alertCallBack = callBack;
        if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
        {
            // Mode 0 sends cancelDialog for both buttons, so a single-button alert always reports
            // Cancel.
            MainClass.CallStatic("showDialog", message, buttonTitle, string.Empty, 0, "cancelDialog", "cancelDialog");
        }
    }

    /// <summary>
    /// Hides the dialog.
    /// </summary>
    /// <returns>
    /// <c>true</c>, if dialog was hidden, <c>false</c> otherwise.
    /// </returns>
    public static bool hideDialog()
    {
        bool result = false;
        if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
        {
            result = MainClass.CallStatic<bool>("HideDialog");
        }
        
        return result;
    }

    /// <summary>
    /// Shows the dialog.
    /// </summary>
    /// <param name='title'>
    /// Title.
    /// </param>
    /// <param name='message'>
    /// Message.
    /// </param>
    /// <param name='button1Title'>
    /// Button1 title.
    /// </param>
    /// <param name='button2Title'>
    /// Button2 title.
    /// </param>
    /// <param name='callBack'>
    /// Call back.
    /// </param>
    public static void showDialog(string title, string message, string button1Title, string button2Title, SocialTypes.DialogReceiver callBack = null)
    {
        alertCallBack = callBack;
        if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
        {
            // Mode 1 maps the first button to okDialog and the second to cancelDialog.
            MainClass.CallStatic("showDialog", message, button1Title, button2Title, 1, "okDialog", "cancelDialog");
        }
    }   
    
    /// <summary>
    /// Asks the user about rate game.
    /// </summary>
    public static void askUserAboutRateGame()    
    {
        Debug.Log("Try show rate dialog");
        // The count grows each time the prompt is shown; once it reaches maxRateShowCount (3), the
        // prompt is no longer shown.
        int rateShowCount = PlayerPrefs.GetInt("RateShowCount", 0);
        if(rateShowCount >= maxRateShowCount)
        {
            return;
        }

            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("showRateQuery", Application.systemLanguage.ToString());        
                // Counted only when the prompt actually goes to the native side.
                PlayerPrefs.SetInt("RateShowCount", rateShowCount + 1);
            }
    }
    
    /// <summary>
    /// Users the press ok in rate dialog.
    /// </summary>
    public static void userPressOkInRateDialog()    
    {
        Debug.Log("Try increase rate secuence");
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("increaseRateStatistic", string.Empty);
            }
    }   
    
    /// <summary>
    /// Asks the user about reset statistic.
    /// </summary>
    public static void askUserAboutResetStatistic()    
    {
        Debug.Log("Try show reset statistic dialog");       
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("promptForStatisticReset", Application.systemLanguage.ToString());        
            }
    }
    
    #endregion Misc methods

    #region Advertising methods

    /// <summary>
    /// Inicializes Burstly.
    /// </summary>
    public static void inicializeBurstly()
    {
        Debug.Log("Try inicialize Burstly");
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                // JNI calls need the current thread attached to the VM; 0 means success.
                int returnValue = AndroidJNI.AttachCurrentThread();
                if(returnValue == 0)
                {
                    IntPtr activityClassAddress = AndroidJNI.FindClass(PluginDefine.mainClassName);
                    if(activityClassAddress != IntPtr.Zero)
                    {
                        // The descriptor must match the Java signature: a static method taking one
                        // String and returning void.
                        IntPtr methodAddress = AndroidJNI.GetStaticMethodID(activityClassAddress, "inicializeBurstly", "(Ljava/lang/String;)V");
                        if(methodAddress != IntPtr.Zero)
                        {
                            jvalue[] args = new jvalue[1];
                            args[0] = new jvalue();
                            args[0].l = AndroidJNI.NewStringUTF(String.Empty);
                            AndroidJNI.CallStaticVoidMethod(activityClassAddress, methodAddress, args);
                            AndroidJNI.DeleteLocalRef(args[0].l);
                        }
                        AndroidJNI.DeleteLocalRef(activityClassAddress);
                    }
                }                
            }
    }
    
    /// <summary>
    /// Banner position.
    /// </summary>
    public enum BannerPosition
    {
        top,
        bottom
    }

    /// <summary>
    /// Shows the banner.
    /// </summary>
    /// <param name='bannerZoneIndex'>
    /// Banner zone index.
    /// </param>
    /// <param name='position'>
    /// Position.
    /// </param>
    public static void showBanner(int bannerZoneIndex, BannerPosition position)
    {
        Debug.Log("Try show banner (index=" + bannerZoneIndex + ") at " + position);
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                // The enum name ("top" or "bottom") is sent as text, so the Java side must accept
                // those exact strings.
                MainClass.CallStatic("showBanner", position.ToString(), bannerZoneIndex.ToString());
            }
    }
    
    /// <summary>
    /// Hides the banner.
    /// </summary>
    public static void hideBanner()
    {
        Debug.Log("Try hide banner");
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("hideBanner", string.Empty);
            }
    }

    /// <summary>
    /// Shows the interstitial screen.
    /// </summary>
    /// <param name='interstitionalZoneIndex'>
    /// Interstitional zone index.
    /// </param>
    public static void showInterstitialScreen(int interstitionalZoneIndex)
    {   
        // While the cooldown counted down by Update is positive, requests are dropped rather than
        // queued.
        if(interstitialDelayTime > 0f)
        {
            Debug.Log("Interstitial delay time not ended");
            return;
        }

        // The cooldown starts before the native call, even when not on Android.
        interstitialDelayTime = interstitialMaxDelayTime;

        Debug.Log("Try show interstitial screen with zone index " + interstitionalZoneIndex);
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("showInterstitial", interstitionalZoneIndex.ToString());
            }
    }
    
    #endregion Advertising methods

    #region Socail methods

    /// <summary>
    /// Shows the achievements window.
    /// </summary>
    public static void showAchievementsWindow()
    {
        Debug.Log("Try show achievements");    
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("showAchievements");
            }
    }
        
    /// <summary>
    /// Shows the leaderboards window.
    /// </summary>
    public static void showLeaderboardsWindow()
    {
        Debug.Log("Try showLeaderboards");
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("showLeaderboards");
            }
    }

    
    /// <summary>
    /// Submits the game score.
    /// </summary>
    /// <param name='postedScore'>
    /// Posted score.
    /// </param>
    /// <param name='leaderboardIndex'>
    /// Leaderboard index.
    /// </param>
    /// <param name='gameCenterLeaderboardId'>
    /// Game centre leaderboard identifier.
    /// </param>
    public static void submitGameScore(int postedScore, int leaderboardIndex, string gameCenterLeaderboardId = "")
    {
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                // The leaderboard id for Game Center is not passed; Android gets only the index.
                MainClass.CallStatic("submitScore", postedScore, leaderboardIndex);
            }
    }

    
    /// <summary>
    /// Unlocks the achievements.
    /// </summary>
    /// <param name='achievementId'>
    /// Achievement identifier.
    /// </param>
    public static void unlockAchievements(string achievementId)
    {
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("unlockAward", achievementId);
            }
    }
    

    #endregion Social methods
    
    #region Flurry Events
    
    /// <summary>
    /// Logs the event in flurry.
    /// </summary>
    /// <param name='eventName'>
    /// Event name.
    /// </param>
    public static void logEventInFlurry(string eventName)
    {
        Debug.Log("Try log flurry event");
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("callFlurryEvent", eventName);
            }
    }
    
    
    /// <summary>
    /// Logs the event in flurry with parameters.
    /// </summary>
    /// <param name='eventName'>
    /// Event name.
    /// </param>
    /// <param name='parameters'>
    /// Parameters.
    /// </param>
    public static void logEventInFlurryWithParams(string eventName, Dictionary<string,string> parameters)
    {
        Debug.Log("Try log flurry event");

        // Keys and values are copied from the same dictionary without changes in between, so index
        // i in each array is one pair; a null dictionary throws here.
        string[] convertValuesKey = new string[parameters.Count];
        parameters.Keys.CopyTo(convertValuesKey, 0);

        string[] convertValuesValue = new string[parameters.Count];
        parameters.Values.CopyTo(convertValuesValue, 0);
        
            if(Application.platform == RuntimePlatform.Android && isNeedUseAndroidPlugin)
            {
                MainClass.CallStatic("callFlurryEventWithParams", 
                                eventName, 
                                convertValuesKey,
                                convertValuesValue,
                                parameters.Count);
            }
    }

    /// <summary>
    /// Inicializes the flurry.
    /// </summary>
    public static void inicializeFlurry()
    {

    }

    #endregion Flurry Events
    
    #region Unit messages

    /// <summary>
    /// Update this instance.
    /// </summary>
    public void Update()
    {
        // Once the countdown drops to zero or below, the next interstitial request is allowed.
        if(interstitialDelayTime > 0f)
        {
            interstitialDelayTime -= Time.deltaTime;
        };
    }
    
    /// <summary>
    /// Awake this instance.
    /// </summary>
    public void Awake()
    {
        instance = this;
        if(Application.platform == RuntimePlatform.Android)
        {
            // Registration must run before any native reply; the receiver is named by this object,
            // so renaming it breaks delivery.
            MainClass = new AndroidJavaClass(PluginDefine.mainClassName);        
            MainClass.CallStatic("registerMessageReciever", gameObject.name, "ProcessMessageFromJava");
        }
    } 
    
    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
    }	
    
    #endregion Unit messages
}
