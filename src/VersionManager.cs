 /*
  * Describes a build with a ScriptableObject holding stage, builder, revision, branch and version
  * code, and formats those values as display strings. VersionManager keeps one shared instance,
  * loads it from Resources the first time it is read, and raises onVersionInfoLoaded after each
  * load.
  */
 using UnityEngine;
using System;
using ZenleRix;

public class VersionInfo : ScriptableObject
{
	public Stage buildStage;
	public Builder builder = Builder.LOCAL;
	public string buildRevision = string.Empty;
	public string buildBranch = string.Empty;
	public int versionCode=0;
	public string bundleVersion;

	public string PrintedBuilder { get { return "Builder: "+builder; } }

	public string PrintedVersion
	{
		get
		{
			return PrintedRevision+" "+buildStage;
		}
	}

	public string PrintedRevision
	{
		get
		{
			return buildRevision+"@"+buildBranch;
		}
	}

	public string GUIString
	{
		get
		{
			// The revision is cut to at most five characters, so version "1.2", code 7 and
			// revision "abcdef12" give "Version: 1.2.7:abcde".
			return "Version: "+Application.version+"."+ versionCode +":"+buildRevision.Substring(0, Math.Min(5, buildRevision.Length));
		}
	}

	public static string Platform
	{
		get
		{
			return "Android";
		}
	}
}

public class VersionManager : Singleton<VersionManager>
{
	public static Action onVersionInfoLoaded;
	private static VersionInfo _versionInfo;

	public static VersionInfo VersionInfo
	{
		get
		{
			// If the resource is missing, null is stored, so every later read tries to load it
			// again.
			if ( _versionInfo == null )
			{
				CreateOrLoadVersionInfo();
			}
			return _versionInfo;
		}
		set
		{
			_versionInfo = value;
		}
	}

	protected override void Awake ()
	{
		base.Awake ();

		if ( VersionInfo == null )
		{
			CreateOrLoadVersionInfo();
		}
	}

	static void CreateOrLoadVersionInfo ()
	{
		VersionInfo = LoadVersionInfo ();

		// Raised after every load, including one that returned null.
		if ( onVersionInfoLoaded != null )
		{
			onVersionInfoLoaded();
		}
	}
	
	public static VersionInfo LoadVersionInfo ()
	{
		// The resource name is the class name, so the asset must be named "VersionInfo" in a
		// Resources folder.
		return (VersionInfo) Resources.Load ( typeof ( VersionInfo ).Name, typeof ( VersionInfo ) );
	}
	
	public static VersionInfo CreateVersionInfo ( Stage buildStage, string buildRevision, string buildBranch, int  versionCode, Builder builder = Builder.LOCAL )
	{
		// The result is not stored in VersionInfo.
		VersionInfo vi		= (VersionInfo) ScriptableObject.CreateInstance ( typeof ( VersionInfo ) );
		
		vi.buildStage		= buildStage;
		vi.buildRevision	= buildRevision;
		vi.buildBranch		= buildBranch;
		vi.builder			= builder;
		vi.versionCode		= versionCode;

		return vi;
	}
}
