using UnityEngine;
using static MapDataParser;

/// <summary>
/// Chooses mission and other config JSON from a remote download or the device cache. It marks data
/// as available once both are present.
/// </summary>
public class ZCRemoteSettings : MonoBehaviour
{
    private bool remoteDataUpdated = false;

    private DataConfigFile missionConfigFile;
    private DataConfigFile otherConfigFile;

    private string missionDataJson;
    private string otherConfigJson;

    private int missionDataVersion = -1; //i.e. JsonVersion
    private int otherConfigVersion = -1;

    public static ZCRemoteSettings Ins = null;
	
	// Use this for initialization
	void Start ()
    {
        Ins = GetComponent<ZCRemoteSettings>();

        //registering events is the minimum code needed to access Remote Settings
        RemoteSettings.Updated += HandleRemoteUpdate;              
    }

    public bool IsDataAvailable()
    {
        return remoteDataUpdated;
    }

    void HandleRemoteUpdate()
    {
        var remoteMissionConfigStr = RemoteSettings.GetString("missionConfigFile");
        var remoteOtherConfigStr = RemoteSettings.GetString("otherConfigFile");

        missionConfigFile = ParseDataConfigFile(remoteMissionConfigStr);
        otherConfigFile = ParseDataConfigFile(remoteOtherConfigStr);

        // if true, download from Json available in server. else, obtain cached json from devices
        var missionJsonVersion = PlayerSave.Ins.GetInt(Constants.KEY_MISSON_CONFIG_FILE_VERSION, 0); 
        // Downloads only when the remote version is above the stored one. The stored version
        // defaults to 0.
        if (missionJsonVersion < missionConfigFile.version)
        {//if this is a new version     
            TextFileDownloader.Ins.DownloadJson(missionConfigFile.path, (json) =>
            {  
                // An empty download keeps the previous value, so this file alone cannot make the
                // data available.
                if (json != string.Empty)
                {
                    missionDataJson = json;
                    missionDataVersion = missionConfigFile.version;
                }

                CheckDataReceivedAndSetFlag();
            });
        }
        else
        {//else use previous version cached on device
            // The cached path leaves missionDataVersion at -1.
            missionDataJson = PlayerSave.Ins.GetString(Constants.KEY_MISSON_CONFIG_FILE_JSON, string.Empty);
        }

        var otherConfigJsonVersion = PlayerSave.Ins.GetInt(Constants.KEY_OTHERCONFIG_FILE_VERSION, 0);
        if (otherConfigJsonVersion < otherConfigFile.version)
        {//if this is a new version        
            TextFileDownloader.Ins.DownloadJson(otherConfigFile.path, (json) =>
            {
                if (json != string.Empty)
                {
                    otherConfigJson = json;
                    otherConfigVersion = otherConfigFile.version;
                }
                CheckDataReceivedAndSetFlag();
            });
        }
        else
        {//else use previous version cached on device         
            otherConfigJson = PlayerSave.Ins.GetString(Constants.KEY_OTHERCONFIG_FILE_JSON,string.Empty);
        }

        
        // This covers the case where both files came from the cache. Download callbacks run the
        // same check again when they finish.
        CheckDataReceivedAndSetFlag();
    }

    private void CheckDataReceivedAndSetFlag()
    {
        // Null means not received yet. A cached empty string counts as received.
        if(missionDataJson != null && otherConfigJson != null)
        {//only return data if both is availble (to avoid weird bugs, e.g. reward is 30 dollar when it was supposed to be 3)
            remoteDataUpdated = true;
        }
    }

    internal void SetDataAvailable(bool available)
    {
        remoteDataUpdated = available;
    }
    
    internal string GetMapDataJson(out int mapVersion) //i.e. JsonVersion
    {
        mapVersion = missionDataVersion;
        return missionDataJson;
    }
    internal string GetOtherConfigJson(out int otherConfigVersion) //i.e. JsonVersion
    {
        otherConfigVersion = this.otherConfigVersion;
        return otherConfigJson;
    }
}
