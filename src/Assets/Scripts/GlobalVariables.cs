/*
 * Holds state that outlives scene loads: the current menu, world and level, star counts for 100
 * levels, sound flags and a name-to-AudioSource lookup built from sfxFolder's children. Start
 * restores the stars from a comma-separated PlayerPrefs string, writing 100 zeros there on first
 * run, and loads the Levels XML resource. SetLevelStarsToPlayerPrefs writes the array back in the
 * same format.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using GoogleMobileAds.Api;

public class GlobalVariables : MonoBehaviour {

	public int currentMenu;	
	public int currentWorld = 1;
	public int currentLevel = 1;
	public int levelSelectScreen_CurrentPage = 1;
	public int levelsPerWorld = 20;
	[HideInInspector]
	public int[] LevelStarsIntArray = new int[100];
	public string strLevelStars = "0";
	public bool showHelpScreen = true;
	public bool soundMute = false;
	public bool onMainMenu = true;
    public bool showingMoreApps = false;
    public float timeToDelayClickAfterMoreApps = 0.25f;
	public BannerView adMobBannerView;
	//XML Level
	public XmlDocument levelXMLDocument;

	public Dictionary<string, AudioSource> AudioSources;
	public GameObject sfxFolder;

	void Awake() {
		DontDestroyOnLoad(transform.gameObject);
		// sfxFolder must survive too, or the AudioSources collected from it would be destroyed
		// with the next scene.
		DontDestroyOnLoad(sfxFolder);
	}
	
	void Start() {
		int i = 0;
		if (AudioSources == null) {
			AudioSources = new Dictionary<string, AudioSource>();
            
			AudioSource[] array = sfxFolder.GetComponentsInChildren<AudioSource>();
			for (i = 0 ; i < array.Length ; i ++) {
				// Child objects need unique names, since Dictionary.Add throws on a duplicate key.
				AudioSources.Add(array[i].gameObject.name, array[i]);
			}
        }

		// Grows the default "0" into 100 zeros, one per LevelStarsIntArray slot.
		for (i = 0;i < 99; i++) {
			strLevelStars += ",0";
		}

		string strPlayerPrefs = PlayerPrefs.GetString("SU_LevelStars");

		if(strPlayerPrefs == string.Empty){
			PlayerPrefs.SetString("SU_LevelStars", strLevelStars);
		}
		else {
			strLevelStars = strPlayerPrefs;
		}

		string[] strArray = strLevelStars.Split(',');

		for (i = 0;i < 100; i++) {
			LevelStarsIntArray[i] = int.Parse(strArray[i]);
		}

		//Read the level data from Resources
		levelXMLDocument = new XmlDocument();
		TextAsset xmlTextAsset = (TextAsset)Resources.Load("Levels");
		levelXMLDocument.LoadXml(xmlTextAsset.text); 
	}

	public void SetLevelStarsToPlayerPrefs() {
		strLevelStars = LevelStarsIntArray[0].ToString();
		for (int i = 1; i < 100; i++) {
			strLevelStars += ("," + LevelStarsIntArray[i].ToString());
		}
		PlayerPrefs.SetString("SU_LevelStars", strLevelStars);
	}
}
