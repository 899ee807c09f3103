/*
 * Starts the host program (the README's start) with its own data folder and a fixed random seed,
 * sends it commands as a user would type them and returns what it prints. The saved database is
 * read and, before a start, preset with sqlite-net.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SQLite;

sealed class HostSession : IDisposable
{
	public readonly string Data;
	readonly Process process;

	public HostSession(string data = null, params string[] settings)
	{
		Data = data ?? Directory.CreateTempSubdirectory("vnr").FullName;
		var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		foreach (string s in settings.Concat(new[] { "--data", Data, "--seed", "1" })) info.ArgumentList.Add(s);
		process = Process.Start(info);
	}

	/// <summary>A data folder holding the default database after one start, changed by the given SQL.</summary>
	public static string Preset(string sql, params object[] args)
	{
		string data;
		using (var first = new HostSession()) { first.Quit(); data = first.Data; }
		using (var db = Db(data)) db.Execute(sql, args);
		return data;
	}

	public static SQLiteConnection Db(string data)
	{
		return new SQLiteConnection(Path.Combine(data, "VietNamRoad_v2_Default.db"));
	}

	public T Scalar<T>(string sql, params object[] args)
	{
		using (var db = Db(Data)) return db.ExecuteScalar<T>(sql, args);
	}

	/// <summary>Sends the commands and then "show"; returns all printed up to the end of that listing.</summary>
	public string Do(params string[] commands)
	{
		foreach (string c in commands.Append("show")) process.StandardInput.WriteLine(c);
		var text = new StringBuilder();
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null && line != "==") text.AppendLine(line);
		return text.ToString();
	}

	/// <summary>The commands of a stage run: start, countdown, taps forward, then waiting until time is up.</summary>
	public static string[] Run(int taps)
	{
		return new[] { "tap buttonPlay", "wait 4" }
			.Concat(Enumerable.Repeat(new[] { "tap VungCham", "wait 0.3" }, taps).SelectMany(c => c))
			.Append("wait 60").ToArray();
	}

	public string Quit()
	{
		process.StandardInput.WriteLine("quit");
		string rest = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return rest;
	}

	/// <summary>The text of the active object NAME (or NAME#k) in a listing, null if it isn't shown.</summary>
	public static string Text(string listing, string name)
	{
		Match m = Regex.Match(listing, "^ *" + Regex.Escape(name) + "(#\\d+)? @\\S+ \"(.*)\"", RegexOptions.Multiline);
		return m.Success ? m.Groups[2].Value : null;
	}

	public static bool Shown(string listing, string name)
	{
		return Regex.IsMatch(listing, "^ *" + Regex.Escape(name) + " @", RegexOptions.Multiline);
	}

	public void Dispose()
	{
		if (!process.HasExited) process.Kill();
		process.Dispose();
	}
}
