// Stand-ins for outside services and plug-ins that are not here: OneSignal (push), Everyplay (recording service),
// UnityReplayKit (the device's recorder), the app store's billing, and the in-game DebugConsole.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Push service: the tags are kept and printed.</summary>
public static class OneSignal
{
    public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

    public static void SendTag(string key, string value)
    {
        Tags[key] = value;
        Console.WriteLine("[Push] tag {0} = {1}", key, value);
    }
}

/// <summary>Recording service: ready once the first frame has run; records while asked to.</summary>
public static class Everyplay
{
    static bool ready, recording;
    static Action<bool> readyForRecording;

    public static event Action<bool> ReadyForRecording
    {
        add
        {
            readyForRecording += value;
            EngineLoop.Later(() =>
            {
                ready = true;
                value(true);
            });
        }
        remove { readyForRecording -= value; }
    }

    public static event Action RecordingStarted;
    public static event Action RecordingStopped;

    public static bool IsReadyForRecording() { return ready; }
    public static bool IsRecording() { return recording; }

    public static void StartRecording()
    {
        recording = true;
        Console.WriteLine("[Recording] started");
        if (RecordingStarted != null) RecordingStarted();
    }

    public static void StopRecording()
    {
        recording = false;
        Console.WriteLine("[Recording] stopped");
        if (RecordingStopped != null) RecordingStopped();
    }

    public static void ShowSharingModal() { Console.WriteLine("[Recording] sharing modal shown"); }
}

/// <summary>The device's screen recorder: the stand-in's StartRecording/StopRecording stand for the device's own.</summary>
public class UnityReplayKit
{
    public static readonly UnityReplayKit Instance = new UnityReplayKit();

    public Action Started;
    public Action Stopped;

    public void StartRecording() { if (Started != null) Started(); }
    public void StopRecording() { if (Stopped != null) Stopped(); }
}

/// <summary>The app store's billing: it lists the prices of its own products (Plugins/billing.json), and answers every
/// purchase unpaid. Only a test's own call (approvePurchases, internal to the stand-in and the tests) makes it pay; a
/// paid purchase gives a receipt, which the game's server checks with the store (Redeem) once.</summary>
public static class Billing
{
    internal static bool approvePurchases;
    static readonly HashSet<string> receipts = new HashSet<string>();

    static Dictionary<string, string> Products
    {
        get { return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Plugins", "billing.json"))); }
    }

    public static void FetchPrices(IEnumerable<string> productIds, Action<Dictionary<string, string>> onPrices)
    {
        var products = Products;
        var prices = productIds.Where(products.ContainsKey).ToDictionary(id => id, id => products[id]);
        EngineLoop.Later(() => onPrices(prices));
    }

    /// <summary>Answers the purchase's receipt, or null when it was not paid.</summary>
    public static void Purchase(string productId, Action<string> onResult)
    {
        var paid = approvePurchases && Products.ContainsKey(productId);
        Console.WriteLine("[Billing] purchase {0}: {1}", productId, paid ? "paid" : "unpaid");
        var receipt = paid ? Newtonsoft.Json.JsonConvert.SerializeObject(new { orderId = Guid.NewGuid().ToString("N"), productId = productId }) : null;
        if (paid) receipts.Add(receipt);
        EngineLoop.Later(() => onResult(receipt));
    }

    /// <summary>The store's answer to a receipt check: true once for a receipt it issued.</summary>
    internal static bool Redeem(string receipt) { return receipt != null && receipts.Remove(receipt); }
}

/// <summary>The in-game console: commands by name; a typed line is split on spaces, args[0] being the command.</summary>
public static class DebugConsole
{
    static readonly Dictionary<string, Func<string[], object>> commands = new Dictionary<string, Func<string[], object>>(StringComparer.OrdinalIgnoreCase);

    public static void RegisterCommand(string commandString, Func<string[], object> commandCallback) { commands[commandString] = commandCallback; }

    public static bool IsCommand(string line)
    {
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        return words.Length > 0 && commands.ContainsKey(words[0]);
    }

    public static object Run(string line)
    {
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        return commands[words[0]](words);
    }
}
