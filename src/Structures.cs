/*
 * Plain data classes that Newtonsoft.Json fills from server responses, including the model arrays
 * parsed by the projects and shares clients, plus shapes for login, registration and user
 * payloads. Properties are matched to JSON keys by name, so a renamed property stops receiving its
 * field, and keys missing from the JSON leave the defaults of 0, false or null.
 */
using UnityEngine;

[System.Serializable]
public class Channel
{
    public int id { get; set; }
    public string name { get; set; }
}

/// <summary>
/// The coordinates and rotation are strings, so any consumer must parse them into numbers.
/// </summary>
public class PositionData
{
    public string x { get; set; }
    public string y { get; set; }
    public string z { get; set; }
    public string ry { get; set; }
}

public class PreferencesData
{
    public PositionData position { get; set; }
    public string moveMode { get; set; }
    public float speed { get; set; }
    public float lighting { get; set; }
    public float sun_angle { get; set; }
    public float house_angle { get; set; }
    public float height { get; set; }
    public float sky_rotation { get; set; }
    public float sky_height { get; set; }
    public bool has_floor { get; set; }
    public float floor_height { get; set; }
}
public class Skysphere
{
    public float height { get; set; }
    public float rotation { get; set; }
    public int cad_id { get; set; }
    public int skysphere_id { get; set; }
}

/// <summary>
/// Returned in arrays by GetModels in both API clients.
/// </summary>
public class ProModelData
{
    public int user_id { get; set; }
    /// <summary>
    /// Unsigned, so only non-negative sizes fit.
    /// </summary>
    public uint file_size { get; set; }
    public int accountless_email_id { get; set; }
    public int reseller_location_id { get; set; }
    public int status { get; set; }
    public int id { get; set; }
    public string build_folder { get; set; }
    public string upload_name { get; set; }
    public string designer { get; set; }
    public string description { get; set; }
    public string sky_sphere { get; set; }
    /// <summary>
    /// The sky_sphere string and the sky_spheres object are separate keys, each filled on its own.
    /// </summary>
    public Skysphere sky_spheres { get; set; }
    public PositionData position { get; set; }
    public string moveMode { get; set; }
    public float speed { get; set; }
    public float lighting { get; set; }
    public float height { get; set; }
    public bool spectator { get; set; }
    public bool showSettings { get; set; }
    public bool has_gallery { get; set; }
    public bool floor { get; set; }
    public float floor_height { get; set; }
    public float sun_angle { get; set; }
    public float house_angle { get; set; }
    /// <summary>
    /// Separate integer values for iOS and Android.
    /// </summary>
    public int mem_ios { get; set; }
    public int mem_android { get; set; }
    public bool isPublic { get; set; }
    public bool isDouble { get; set; }
    public bool tilt { get; set; }
    public bool comments { get; set; }
    public bool hideNotes { get; set; }
    public bool allow_shared_notes { get; set; }
}
public class UserData
{
    public int id { get; set; }
    public string email { get; set; }
    public int activated { get; set; }
    public string type { get; set; }
    public string token { get; set; }
    public bool allow_notes { get; set; }
}

/// <summary>
/// Holds a login response: an error string, an access token and an activation flag.
/// </summary>
public class LoginValidator
{
    public string error { get; set; }
    public string access_token { get; set; }
    public bool activated { get; set; }
}

/// <summary>
/// email and password are string arrays, so each can carry several entries or be null when the key
/// is absent.
/// </summary>
public class RegisterValidtor
{
    public string[] email { get; set; }
    public string[] password { get; set; }
    public bool registered { get; set; }
}
