/*
 * StringBuild appends each value's text in order with one StringBuilder, and MyEscapeURL
 * percent-encodes text through Uri.EscapeDataString.
 */
using System;
using System.Text;

public static class PublicMethod {

	/// <summary> 文字列をつなげる </summary>
	public static string StringBuild(params object[] _values) {
		StringBuilder builder = new StringBuilder();
		foreach(object _value in _values) {
			builder.Append(_value);
		}
		return builder.ToString();
	}

	/// <summary> URLに使えるように文字列をエスケープする </summary>
	public static string MyEscapeURL(string _text) {
		return Uri.EscapeDataString(_text);
	}
}
