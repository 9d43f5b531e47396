// Stand-in for Everyplay replay sharing: recording is supported, the metadata is kept, and the
// sharing modal writes the replay's metadata to the log.
using System.Collections.Generic;
using System.Linq;

public static class Everyplay
{
    public static Dictionary<string, object> metadata = new Dictionary<string, object>();

    public static bool IsSupported()
    {
        return true;
    }

    public static void SetMetadata(string key, object val)
    {
        metadata[key] = val;
    }

    public static void StopRecording()
    {
        UnityEngine.Debug.Log("Everyplay: recording stopped");
    }

    public static void ShowSharingModal()
    {
        UnityEngine.Debug.Log("Everyplay: share replay {" + string.Join(", ", metadata.Select(p => p.Key + ": " + p.Value)) + "}");
    }
}
