/*
 * Holds shared static configuration: for most content features, a pair of asset bundle download
 * addresses, one for Android and one for iOS, then a name string per feature, and finally two
 * integer settings and a key string. Nothing here computes or loads anything. Other code reads
 * these fields directly by class name, so no instance of the component is needed. Every field is
 * public static and not readonly, so any code may overwrite a value at runtime, and every later
 * reader sees the change.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour, but declares only static fields, so none of its values depend on a
/// component instance or on a scene.
/// </summary>
public class Constants : MonoBehaviour
{
	/// <summary>
	/// Each feature's Android field comes first and its iOS twin follows. The %2F in each address
	/// is a percent-encoded slash, so the object name includes a platform folder. When a bundle is
	/// renamed or moved, keep both entries of a pair in step.
	/// </summary>
	public static string AlphabetBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidAlphabetBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSAlphabetBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSAlphabetBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	/// <summary>
	/// Unlike most Android entries, this one points to a separate bucket and has no platform folder
	/// in its object name. The Android DayNight entry and the Fruit entry below follow the same
	/// pattern.
	/// </summary>
	public static string PhoneBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_TEST_STORAGE_BUCKET/o/AndroidPhoneBundle01.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSPhoneBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_TEST_STORAGE_BUCKET/o/Ios%2FiOSPhoneBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string KidsBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidKidsBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSKidBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSKidBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string CountingBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidCountingBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSCountingBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSCountingBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string TransportBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidTransportBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSTransportBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSTransportBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string AnimalBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidAnimalSoundBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSAnimalBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSAnimalBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	/// <summary>
	/// Both Rattle entries are empty strings, as are the pairs for Activities, Drums and Scratch,
	/// so code reading them gets no address for these features on either platform.
	/// </summary>
	public static string RattleBundlePath = string.Empty;
    public static string iOSRattleBundlePath = string.Empty;

	public static string PianoBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidPianoBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSPianoBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSPianoBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string BubbleBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidBubbleBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSBubbleBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSBubbleBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string ColorBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidColorBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSColorBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSColorBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string ShapesBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidShapesBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSShapesBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSShapesBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string BabyBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidDressUpBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSBabyBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSDressUpBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string ActivitiesBundlePath = string.Empty;
    public static string iOSActivitiesBundlePath = string.Empty;

	/// <summary>
	/// Weather is the only pair with one platform empty and the other set: Android has no address,
	/// while iOS has one.
	/// </summary>
	public static string WeatherBundlePath = string.Empty;
    public static string iOSWeatherBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSWeatherBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string EmotionBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidEmotionsBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSEmotionBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSEmotionBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string DayNightBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_TEST_STORAGE_BUCKET/o/AndroidDayNightBundle01.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSDayNightBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSDayNightBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string DrumsBundlePath 	= string.Empty;
    public static string iOSDrumsBundlePath = string.Empty;

	public static string FiremanBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/Android%2FAndroidFiremanBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";
    public static string iOSFiremanBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_STORAGE_BUCKET/o/iOS%2FiOSFiremanBundle.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";

	public static string ScratchBundlePath = string.Empty;
    public static string iOSScratchBundlePath = string.Empty;

    /// <summary>
    /// Fruit has only an Android field and no iOS counterpart. Its name also carries an Android
    /// prefix, unlike the other Android entries.
    /// </summary>
    public static string AndroidFruitBundlePath = "https:////storage.googleapis.com/v0/b/YOUR_TEST_STORAGE_BUCKET/o/AndroidFruitsBundle01.unity3d?alt=media&token=YOUR_DOWNLOAD_TOKEN";




	/// <summary>
	/// One name string per feature. Cat, Dog, CleanUp, Train and Truck have names here but no
	/// bundle address fields above. Rattle, Activities, Weather, Drum and Scratch are empty
	/// strings.
	/// </summary>
	public static string AlphabetObject = "AlphabetScene";
	public static string PhoneObject = "BabyPhoneScene";
	public static string FruitsObject = "FruitsScene";
	public static string KidObject = "KidScene";
	public static string CountingObject = "CountingScene";
	public static string TransportObject = "TransportScene";
	public static string AnimalObject = "AnimalScene";
	public static string RattleObject = string.Empty;
	public static string PianoObject = "PianoScene";
	public static string BubbleObject = "BubbleScene";
	public static string ColorObject = "ColorScene";
	public static string ShapesObject = "ShapeScene";
	public static string BabyObject = "DressUpScene";
	public static string ActivitiesObject = string.Empty;
	/// <summary>
	/// Empty, even though an iOS Weather bundle address is set above, so the two lists disagree for
	/// this feature.
	/// </summary>
	public static string WeatherObject = string.Empty;
	public static string EmotionObject = "EmotionScene";
	public static string DayNightObject = "DayNightScene";
	public static string CatObject = "CatScene";
	public static string DogObject = "DogScene";
	public static string CleanUpObject = "CleanUpScene";
	public static string TrainObject = "TrainScene";
	public static string TruckObject = "TruckScene";
	public static string DrumObject = string.Empty;
	public static string FiremanObject = "FiremanScene";
	public static string ScratchObject = string.Empty;

	//Security Constans
	public static int UNLOCK_TIME_IN_HOUR = 14400;

    //External Ad Constant
    public static int VIDEO_BLOCK_TIME_IN_HOUR = 120;
    /// <summary>
    /// String key shared through this class. Every reader uses the same key only as long as no code
    /// overwrites this static field at runtime.
    /// </summary>
    public static string VIDEO_AD_PREFS = "Videos_Ad";
}
