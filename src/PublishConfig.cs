/*
 * Keeps process-wide publishing settings: channel, pay channel, package name, callback and query
 * URLs, game ID and name, a logo list and an optional proxy. init fills them in from its
 * arguments, picks development mode and the config URL from the channel, and notifies PConfigs. It
 * then delivers logos to a getLogos caller that arrived before init. The read-only properties
 * return null until init supplies a non-empty value, and initProxy fills the proxy from JSON
 * separately.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class PublishConfig
{
    private PublishConfig() { }
    
    public static string CONFIG_URL = "http://op.gameportal.example/login/gameconfig/13/";

	public static string LOGCAT_URL = "http://api.gameportal.example/logcat.php";  
	
	private static string _CHANNEL ;
	
	private static string _PAY_CHANNEL ;
	
	private static string _PACKAGE_NAME;

    /// <summary>
    /// Starts true, so IsDevMode reports development until init runs and decides.
    /// </summary>
    private static bool _bDevelopMode = true;
    
    private static string _CALLBACKURL;
    
    private static string _GETREQUIRE_URL;
    
    private static List<string> _LOGOS;
	
	public static string GAMEID = "14";

	public static string SECRET = "YOUR_GAME_SECRET";
	
	public static string GAMENAME = "狂斩三国";
	
	public static bool EnableMobileLogin = false;
	
	public static bool EnableDebug = false;

    public static bool EnableMobileBind = true;

    public static bool bMobilePlatform = true;
		
	public static string CHANNEL
	{
		get { return _CHANNEL; }
	}
	
	public static string PAY_CHANNEL
	{
		get {return _PAY_CHANNEL;}
	}

	public static string PACKAGE_NAME
	{
		get {return _PACKAGE_NAME;}
	}

	public static string CALLBACKURL
	{
		get {return _CALLBACKURL;}
	}
	
	public static string GETREQUIRE_URL
	{
		get {return _GETREQUIRE_URL;}
	}
    public static bool IsDevMode
    {
        get { return _bDevelopMode; }
    }

	/// <summary>
	/// Each string is stored only when non-empty, so a later call with an empty argument keeps the
	/// earlier value. gameid is always overwritten.
	/// </summary>
	public static void init(
		int gameid, 
		string gamename,
		string ch, string pch, string pg, 
		string callbackUrl,  string getRequireUrl,
		List<string> logos = null)
	{
        Debug.Log("... init PublishConfig ...");

		if(ch != null && ch != string.Empty)
			_CHANNEL = ch;

		if(pch != null && pch != string.Empty)
			_PAY_CHANNEL = pch;

		if(pg != null && pg != string.Empty)
			_PACKAGE_NAME = pg;

        if (callbackUrl != null && callbackUrl != string.Empty)
            _CALLBACKURL = callbackUrl;

        if (getRequireUrl != null && getRequireUrl != string.Empty)
            _GETREQUIRE_URL = getRequireUrl;

        GAMEID = gameid.ToString();
		
		if(gamename != null && gamename != string.Empty)
			GAMENAME = gamename;

		if(logos != null && logos.Count > 0)
			_LOGOS = logos;

		// A channel beginning with "dev", or EnableDebug set before init, selects development mode
		// and replaces CONFIG_URL. Otherwise CONFIG_URL keeps whatever value it already had.
		if(EnableDebug || (_CHANNEL != null && _CHANNEL.StartsWith("dev")))
        {
			_bDevelopMode = true;
			CONFIG_URL = "http://operation.gameportal.example/login/gameconfig/13/";
		}
		else
		{
			_bDevelopMode = false;
		}

		// Runs after every field is set, so PConfigs sees the final channel, URLs and mode.
		PConfigs.getInstance().onAppStart();
	    // A callback queued by getLogos fires once here, with null if no logos were ever supplied,
	    // and is then cleared.
	    if (onGetLogosCallback != null) {
	        onGetLogosCallback(_LOGOS);
	        onGetLogosCallback = null;
	    }
	}
	
    /// <summary>
    /// Holds only one pending callback, so a second getLogos call before init replaces the first.
    /// </summary>
    private static System.Action<List<string>> onGetLogosCallback;
	public static void getLogos(System.Action<List<string>> cb)
	{
        Debug.Log("getLogos:" + _LOGOS);
		if(_LOGOS == null)
	    {
            onGetLogosCallback = cb;
		}
	    else
        {
			cb(_LOGOS);
		}
	}

    public class Proxy
    {
        public string host;
        public int portHttp = 0;
        public int portHttps = 0;
        public int portSocket = 0;
        public string user = null;
        public string password = null;

        private Proxy() { }
        public Proxy(string host, int portHttp, int portHttps, int portSocket, string user, string password)
        {
            this.host = host;
            this.portHttp = portHttp;
            this.portHttps = portHttps;
            this.portSocket = portSocket;
            this.user = user;
            this.password = password;
        }
    }

    private static Proxy m_Proxy = null;
    /// <summary>
    /// Builds the proxy only from a JSON object that has host, portHttp and portSocket. Ports may
    /// be ints or numeric strings; any other type leaves 0, and a non-numeric string throws
    /// FormatException. portHttps is optional, and user and password are read only when both keys
    /// exist. If the required keys are missing, m_Proxy keeps its previous value.
    /// </summary>
    public static void initProxy(JsonData data)
    {
        if (data.IsObject)
        {
            ICollection<string> jsonKeys = data.Keys;
            if (jsonKeys.Contains("host") && jsonKeys.Contains("portHttp") && jsonKeys.Contains("portSocket"))
            {
                string host = (string)data["host"];
                JsonData httpPorts = data["portHttp"];
                JsonData socketPorts = data["portSocket"];

                int nHttpPorts = 0;
                int nHttpsPorts = 0;
                int nSocketPorts = 0;

                if (httpPorts.IsInt)
                {
                    nHttpPorts = (int)httpPorts;
                }
                else if (httpPorts.IsString)
                {
                    nHttpPorts = System.Convert.ToInt32((string)httpPorts);
                }

                if (socketPorts.IsInt)
                {
                    nSocketPorts = (int)socketPorts;
                }
                else if (socketPorts.IsString)
                {
                    nSocketPorts = System.Convert.ToInt32((string)socketPorts);
                }
                if (jsonKeys.Contains("portHttps"))
                {
                    JsonData httpsPorts = data["portHttps"];
                    if (httpsPorts.IsInt)
                    {
                        nHttpsPorts = (int)httpsPorts;
                    }
                    else if (httpsPorts.IsString)
                    {
                        nHttpsPorts = System.Convert.ToInt32((string)httpsPorts);
                    }
                }

                string user = null;
                string password = null;
                if (jsonKeys.Contains("user") && jsonKeys.Contains("password"))
                {
                    user = (string)data["user"];
                    password = (string)data["password"];
                }

                Debug.Log("init Proxy:" + host + " " + nHttpPorts + " " + nHttpsPorts + " " + nSocketPorts + " " + user);
                m_Proxy = new Proxy(host, nHttpPorts, nHttpsPorts, nSocketPorts, user, password);
            }
        }
    }

    /// <summary>
    /// Null until a call to initProxy succeeds.
    /// </summary>
    public static Proxy GetProxy
    {
        get
        {
            return m_Proxy;
        }
    }
}
