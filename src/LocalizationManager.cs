/// <summary>
/// Holds the current language in a static field that defaults to English, and a lazily created
/// single instance whose DoLocalization only calls GameControl.TransPics.
/// </summary>
public class LocalizationManager {
    // GameControl.TransPics indexes its sprite arrays by this enum's value.
    public enum Language { cn, en }

    public static Language lan = Language.en;

    static LocalizationManager instance;

    public static LocalizationManager GetInstance {
        get {
            if (instance == null)
                instance = new LocalizationManager ( );
            return instance;
        }
    }

    public void DoLocalization() {
        GameControl.instance.TransPics ( );
    }
}
