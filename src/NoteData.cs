/*
 * Note record that NotesAPI reads and writes as JSON, with property names serving as field names.
 */
using UnityEngine;

public class NoteData
{
    public NoteData()
    {
    }


    public int id { get; set; }
    public int cad_id { get; set; }
    public int user_id { get; set; }
    public string title { get; set; }
    public string message { get; set; }
    public string position { get; set; }
    public WarpData waypoint { get; set; }
}
