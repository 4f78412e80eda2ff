/// <summary>
/// Holds r, g, b and a colour channels, each stored as a string.
/// </summary>
public class ColorData {
    public ColorData() {}
    public string r { get; set; }
    public string g { get; set; }
    public string b { get; set; }
    public string a { get; set; }
}
