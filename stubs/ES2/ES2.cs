// Stand-in for the Easy Save 2 plug-in (ES2): not the plug-in, a working replacement. A key reads
// "file?tag=t&encrypt=true&password=p"; each file lives under Application.persistentDataPath and holds
// its tags; an encrypted tag is AES with a key derived from the password (PBKDF2, its own salt and IV).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

public class ES2
{
	class Entry { public bool Encrypted { get; set; } public string Data { get; set; } }

	class Key
	{
		public string File, Tag = "", Password;
		public bool Encrypt;
		public string Path { get { return System.IO.Path.Combine(Application.persistentDataPath, File); } }

		public Key(string identifier)
		{
			int q = identifier.IndexOf('?');
			File = q < 0 ? identifier : identifier.Substring(0, q);
			string rest = q < 0 ? "" : identifier.Substring(q + 1);
			while (rest.Length > 0) {
				if (rest.StartsWith("password=")) { Password = rest.Substring(9); break; } // the rest of the key, as MakeKey puts it last
				int amp = rest.IndexOf('&');
				string pair = amp < 0 ? rest : rest.Substring(0, amp);
				rest = amp < 0 ? "" : rest.Substring(amp + 1);
				int eq = pair.IndexOf('=');
				string name = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
				if (name == "tag") Tag = value;
				else if (name == "encrypt") Encrypt = value == "true";
			}
			if (File.Length == 0) throw new ArgumentException("ES2: no file in key " + identifier);
			if (Encrypt && string.IsNullOrEmpty(Password)) throw new ArgumentException("ES2: encrypt needs a password: " + identifier);
		}
	}

	const string Check = "ES2:"; // put before the plain text, so that a wrong password is told apart from data

	// The file's tags; an empty set for a missing file or one that is not an ES2 file (it is then written anew).
	static Dictionary<string, Entry> ReadFile(string path)
	{
		try {
			if (System.IO.File.Exists(path))
				return JsonSerializer.Deserialize<Dictionary<string, Entry>>(System.IO.File.ReadAllText(path)) ?? new Dictionary<string, Entry>();
		} catch (JsonException) { }
		return new Dictionary<string, Entry>();
	}

	static void WriteFile(string path, Dictionary<string, Entry> tags)
	{
		Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
		string temp = path + ".tmp";
		System.IO.File.WriteAllText(temp, JsonSerializer.Serialize(tags));
		System.IO.File.Move(temp, path, true);
	}

	static byte[] DeriveKey(string password, byte[] salt)
	{
		return Rfc2898DeriveBytes.Pbkdf2(password, salt, 1000, HashAlgorithmName.SHA256, 32);
	}

	static string Encrypt(string text, string password)
	{
		byte[] salt = RandomNumberGenerator.GetBytes(16);
		using (var aes = Aes.Create()) {
			aes.Key = DeriveKey(password, salt);
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(Check + text), aes.IV);
			var all = new byte[32 + cipher.Length];
			salt.CopyTo(all, 0); aes.IV.CopyTo(all, 16); cipher.CopyTo(all, 32);
			return Convert.ToBase64String(all);
		}
	}

	// The plain text, or null when the password is wrong or the data damaged.
	static string Decrypt(string data, string password)
	{
		try {
			byte[] all = Convert.FromBase64String(data);
			if (all.Length < 48) return null;
			using (var aes = Aes.Create()) {
				aes.Key = DeriveKey(password, all.AsSpan(0, 16).ToArray());
				string text = Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(32), all.AsSpan(16, 16)));
				return text.StartsWith(Check) ? text.Substring(Check.Length) : null;
			}
		} catch (FormatException) { return null; }
		catch (CryptographicException) { return null; }
	}

	// The tag's JSON text, or null when it is missing or cannot be read with this key.
	static string ReadTag(Key key)
	{
		Entry entry;
		if (!ReadFile(key.Path).TryGetValue(key.Tag, out entry) || entry == null || entry.Data == null) return null;
		if (!entry.Encrypted) return entry.Data;
		return key.Password == null ? null : Decrypt(entry.Data, key.Password);
	}

	public static void Save<T>(T data, string identifier)
	{
		var key = new Key(identifier);
		var tags = ReadFile(key.Path);
		string json = JsonSerializer.Serialize(data);
		tags[key.Tag] = new Entry { Encrypted = key.Encrypt, Data = key.Encrypt ? Encrypt(json, key.Password) : json };
		WriteFile(key.Path, tags);
	}

	/// <summary>True when the tag is there and readable with this key's password (so Load will not fail).</summary>
	public static bool Exists(string identifier)
	{
		var key = new Key(identifier);
		string json = ReadTag(key);
		if (json == null) return false;
		try { using (JsonDocument.Parse(json)) return true; } catch (JsonException) { return false; }
	}

	public static T Load<T>(string identifier)
	{
		var key = new Key(identifier);
		string json = ReadTag(key);
		if (json == null) throw new IOException("ES2: cannot load " + key.File + " tag '" + key.Tag + "': missing, damaged or a wrong password");
		return JsonSerializer.Deserialize<T>(json);
	}

	public static List<T> LoadList<T>(string identifier) { return Load<List<T>>(identifier); }

	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier) { return Load<Dictionary<TKey, TValue>>(identifier); }

	/// <summary>Deletes the whole file.</summary>
	public static void Delete(string identifier)
	{
		var key = new Key(identifier);
		if (System.IO.File.Exists(key.Path)) System.IO.File.Delete(key.Path);
	}
}
