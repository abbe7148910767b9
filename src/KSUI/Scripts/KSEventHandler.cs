// What a KSButton reports: Bool (pressed / checked) and String (its text); setting String tells the button.
public class KSEventHandler {
	private KSButton mOwner;
	private string mString = string.Empty;
	public bool Bool = false;
	
	public KSEventHandler(KSButton owner) {
		mOwner = owner;
	}
	
	public string String {
		get { return mString; }
		set {
			if(mString == value) {
				return;
			}
			mString = value;
			if(mOwner != null) {
				mOwner.StringChanged(value);
			}
		}
	}
}
