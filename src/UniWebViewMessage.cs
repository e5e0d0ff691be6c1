using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The message structure definition for a webview triggered message in Unity.
/// The basic format for UniWebView URL message is "uniwebview://yourpath?key1=value1&key2=value2".
/// Afer registration of scheme to monitor (UniWebView.AddUrlScheme(\"youscheme\")), a webview will
/// detect the url request for this scheme, and give a chance for Unity for working out a proper response.
/// "path" in the structure is the message name. 
/// "args" is a Dictionary mapping. It is the argument which triggerd URL request carried.
/// This structure defines the message UniWebView sends to Unity. 
/// More info and examples can be found under the "Communication" part of document.
/// 
/// For the convinience of communication with UniWebView, also read 
/// http://legacy.blog.uniwebview.com/?p=210
/// </summary>
public struct UniWebViewMessage {

	/// <summary>
	/// Gets the raw message.
	/// </summary>
	/// <value>The raw message.</value>
	public string rawMessage {
		get;
		private set;
	}

	/// <summary>
	/// Gets the scheme of this message.
	/// </summary>
	/// <value>The scheme.</value>
	public string scheme {
		get;
		private set;
	}

	/// <summary>
	/// Gets the path of this message.
	/// </summary>
	/// <value>The path.</value>
	public string path {
		get;
		private set;
	}

	/// <summary>
	/// Gets the arg.
	/// </summary>
	/// <value>The arg.</value>
	public Dictionary<string, string> args {
		get;
		private set;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="UniWebViewMessage"/> struct.
	/// </summary>
	/// <param name="rawMessage">Raw message.</param>
	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		// Splits on every "://"; with fewer than two parts, scheme, path and args all stay null.
		string[] scheme_result = rawMessage.Split(new string[]{"://"}, System.StringSplitOptions.None);
		if (scheme_result.Length >= 2) {
			scheme = scheme_result[0];
			
			string path_args = string.Empty;
			for (int i = 1; i < scheme_result.Length; i++)
			{
				path_args += (i > 1 ? "://" : "") + scheme_result[i];
			}
			
			// The path is the text before the first '?', and arguments come only from the text
			// between the first and second '?'.
			string[] path_result = path_args.Split('?');
			path = path_result[0];
			args = new Dictionary<string, string>();

			if (path_result.Length > 1) {
				string[] args_result = path_result[1].Split('&');
				foreach (string row in args_result) {
					string[] pair = row.Split('=');
					// Rows without '=' are skipped, a repeated key keeps its last value, text
					// after a second '=' is dropped, and only values are unescaped.
					if (pair.Length > 1) {
						args[pair[0]] = WWW.UnEscapeURL(pair[1]);
					}
				}
			}
		} else {
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
}
