/*
 * Wraps the Steamworks client for one app id set in the inspector. Init connects and records
 * success in a static flag. That flag gates achievement queries, stat storing and callback
 * pumping. Unlocking an achievement marks stats as needing a store. Update then stores them at
 * most once every 30 unscaled seconds until a store succeeds, and runs Steam callbacks every
 * frame. Shutdown closes the client only if Init succeeded.
 */
using System;

using Steamworks;
using Steamworks.Data;

using UnityEngine;

/// <summary>
/// Steam API managing script
/// </summary>
public class SteamAPI : MonoBehaviour
{
    #region SERIALIZED

    [SerializeField] private uint gameId;

    #endregion SERIALIZED
    #region INSTANCE
    
    public static SteamAPI Instance { get; private set; }
    public static bool AccessibilityChanged { get; set; }
    float lastTimeStoreStats;

    void Awake()
    {
        lastTimeStoreStats = 0;
        Instance = this;
   
    }

    public void Init()
    {
        try{
            // The flag is set before the call, so a throw from Init resets it to false and success
            // leaves it true.
            initialized = true;
            SteamClient.Init(gameId,true);
            Debug.Log("Init Steam Client");
        }catch(Exception){
            initialized = false;
            Debug.LogWarning("Can't connect to Steam");
        }
    }

    public void OpenSteamPage()
    {
       if(initialized && SteamClient.IsLoggedOn)
        {
           // The client URL form opens only when the client is initialized and logged on;
           // otherwise the public store page opens.
           Application.OpenURL("steam://openurl/https://s.team/a/"+gameId); 
        }
        else
        {
            Application.OpenURL("https://steampowered.com/app/"+gameId);
        }
    }
    #endregion INSTANCE

    static bool initialized = false;
    static bool mustStoreStats = false;
    #region Achievement

    public static bool HasAchievement(Achievements id)
    {
        if (!initialized)
            return false;
        var a = new Achievement(id.Str());
        return a.State;
    }
    
    public static void TryUnlockAchievement(Achievements id)
    {
        if (!initialized)
            return;
        try
        {
            var a = new Achievement(id.Str());
            // Only a locked achievement is triggered and marks stats for storing, so repeated
            // calls do not queue redundant stores.
            if (!a.State)
            {
                mustStoreStats = true;
                Debug.Log("UnlockAchievement "+id);
                a.Trigger();
            }
        }catch{
            Debug.Log("Failed to UnlockAchievement, a error was caught "+id);
        }
    }
    
    #endregion
    void Update()
    {
        if (!initialized)
            return;
        // Example: an unlock at 5 s, with lastTimeStoreStats at 0, waits until unscaled time
        // passes 30 s. A failed store keeps the flag set and retries 30 s later.
        if(mustStoreStats && Time.unscaledTime-lastTimeStoreStats> 30)
        {
            lastTimeStoreStats = Time.unscaledTime;
            if(SteamUserStats.StoreStats())
            {
                mustStoreStats = false;
            }
        }
        
        SteamClient.RunCallbacks();
    }
    
    public void Shutdown()
    {
        if(initialized)
            SteamClient.Shutdown();
    }



    public void DebugClearAllAchievement()
    {
        // Resets stats including achievements, stores the reset, then asks Steam again for the
        // current stats.
        SteamUserStats.ResetAll(true);
        SteamUserStats.StoreStats();
        SteamUserStats.RequestCurrentStats();
    }
    public void PrintAchievements()
    {
        string print="";
        Achievements[] achievements = EnumHelper.ToArray<Achievements>();
        for (int i = 0; i < achievements.Length; i++)
        {
            print+=achievements[i]+" = "+HasAchievement(achievements[i])+"\n";
        }
        Debug.Log(print);

    }

}
