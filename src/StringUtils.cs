/*
 * Holds substring-rewriting helpers behind a lazily created shared instance; they differ in case
 * sensitivity and in whether the markers are kept.
 */
using UnityEngine;

public class StringUtils {

	private static StringUtils root;
	public StringUtils () {
		root = this;
	}
	public static StringUtils instance {
		get {
			if (root == null) {
				root = new StringUtils ();
			}
			return root;
		}
	}

	/*
	 * 문자열을 치환하는 메서드(치환하고자하는 문자열까지)
	*/
	public string replaceText(string source, string search, string replace){
		// Replaces only the first case-sensitive match and expects search to occur in source, e.g.
		// ("a INT b", "INT", "LONG") gives "a LONG b".
		int start = source.IndexOf (search);
		int end = start + search.Length;
		return source.Substring(0, start) + replace + source.Substring (end);
	}

	public string replaceStartWordToEndWord(string source, string searchFirst, string searchEnd, string replaceStr){
		
		// Case-insensitive. Returns source unchanged if either marker is missing; otherwise
		// replaces both markers and everything between them, e.g. "x varchar(45) y" becomes "x
		// String y".
		int start = source.ToUpper().IndexOf (searchFirst.ToUpper());
		if (start == -1)
			return source;

		int end = source.ToUpper().IndexOf (searchEnd.ToUpper(), start + searchFirst.Length );
		if (end == -1)
			return source;

		return source.Substring(0, start) + replaceStr + source.Substring (end + searchEnd.Length);
	}

	public string insertStartWordToEndWord(string source, string searchFirst, string searchEnd, string replaceStr){

		int start = source.ToUpper().IndexOf (searchFirst.ToUpper());
		if (start == -1)
			return source;

		int end = source.ToUpper().IndexOf (searchEnd.ToUpper(), start + searchFirst.Length );
		if (end == -1)
			return source;

		replaceStr = replaceStr.Replace("\r\n", string.Empty);
		replaceStr = replaceStr.Replace("\n", string.Empty);

		// Unlike the method above, the markers stay and only the text between them changes, e.g.
		// ("f(a)", "f(", ")", "b") gives "f(b)".
		return source.Substring(0, start+ searchFirst.Length) + replaceStr + source.Substring (end);
	}
}
