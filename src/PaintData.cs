/*
 * Holds one colour entry of the response; the property names match the JSON fields it is read
 * from.
 */
using Newtonsoft.Json;

public class PaintData
{
    public string brand { get; set; }
    public string color_name { get; set; }
    public string color_number { get; set; }
    public ColorData rgba { get; set; }
    public float rgbSort { get; set; }
}
