// Translation table. The game's keys are its English texts and it ships no other language, so a key is its own translation.
public class Language
{
	static Language ins;
	public static Language Ins {
		get {
			if (ins == null) {
				ins = new Language();
			}
			return ins;
		}
	}

	public string Translate(string key)
	{
		return key;
	}
}
