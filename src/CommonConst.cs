/*
 * Compile-time constants shared across the game: ad unit and app identifiers, social sharing
 * settings, invite, rating and ad timing values, screen bounds, starting currency and level count.
 * As const fields, their values are copied into calling code when it is compiled.
 */
using UnityEngine;

public class CommonConst {
    	
	//admob id
	public const string ADMOB_ANDROID = "ADMOB_ANDROID_UNIT_ID";
	public const string VIDEO_ADMOB_ANDROID = "VIDEO_ADMOB_ANDROID_UNIT_ID";
	public const string ADMOB_IOS = "ADMOB_IOS_UNIT_ID";
	public const string VIDEO_ADMOB_IOS = "VIDEO_ADMOB_IOS_UNIT_ID";
	public const string ADMOB_BANNER = "ADMOB_BANNER_UNIT_ID";
	public const string ADMOB_WP = "ADMOB_WP_UNIT_ID";
	//end admob

	public const string WSA_APP_ID ="WSA_APP_ID";
	public const string IOS_APP_ID = "IOS_APP_ID";
	public const string BB_APP_ID = "BB_APP_ID";
	public const string FACE_PAGE_ID = "FACEBOOK_PAGE_ID";
	public const string FEED_LINK = "https://play.google.com/store/apps/details?id=com.example.fishshooter";
	public const string FEED_PICTURE = "http://images.example/banner1024x500.jpg";
	/// <summary>
	/// Invite friend bounds, with the lower bound at 40 and the upper at 50.
	/// </summary>
	public const int MIN_INVITE_FRIEND = 40;
	public const int MAX_INVITE_FRIEND = 50;
	//--------------------------- REWARD -------------------------
	public const bool ENCRYPTION_PREFS = false;
	public const int MIN_LEVEL_TO_RATE = 3;

	public const int ADS_PERIOD = 120;
	public const string INVITABLE_OFFSET = "invitable_offset";
	public const int FRIEND_IN_MAP = 10;
	
	
	
	//scene size bound
	public const int TARGET_WIDTH = 1363;
	public const int TARGET_HEIGHT = 768;
	/// <summary>
	/// Allowed aspect range runs from 4:3, about 1.333, up to 1.78; the target size 1363 by 768
	/// gives about 1.775, just inside it.
	/// </summary>
	public const float MIN_ASPECT = 4f/3f;
	public const float MAX_ASPECT = 1.78f;

	public const int DEFAULT_CURRENCY = 1000;
	public const int TOTAL_LEVELS = 50;

	public const int NOTIFICATION_DAILY_GIFT = 0; // id == 0

	public const string LEADERBOARD = "LEADERBOARD_ID";

	public const int MAX_AUTO_SIGNIN = 2;

}
