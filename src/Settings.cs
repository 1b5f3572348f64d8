/// <summary>
/// Shared constants: counts of free worlds and levels, a premium code number, preference keys for
/// sound, saved progress and the help flag (the same "ShowHelp" key HelpPanel reads as a literal),
/// short world and level keys, and strings for external pages and stores.
/// </summary>
public class Settings{

    public const int NUM_FREE_WORLD = 10;
    public const int NUM_OF_LEVELS = 200;
    public const int PREMIUM_CODE = 1991;
	public const string SOUND = "Sound";
	public const string GAME_PROGRESS = "GameProgress";
    public const string SHOW_HELP = "ShowHelp";

    public const string WORLD = "w";
    public const string LEVEL = "l";


	public const string FACEBOOK_PAGE="https://www.facebook.com/examplestudio";
	public const string GOOGLE_PAGE="https://plus.google.com/000000000000000000000/posts";
	public const string IOS_STORE="https://itunes.apple.com/us/artist/example-studio/id000000000";
	public const string GOOGLE_STORE="https://play.google.com/store/apps/developer?id=ExampleStudio";

	public const string PROMOTE_PACKAGE="com.example.bomber";
	public const string PROMOTE_LINK="https://play.google.com/store/apps/details?id=com.example.bomber";
}
