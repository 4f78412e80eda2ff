/*
 * Plain comment record that CommentsAPI serializes to JSON when posting or updating comments.
 */
using UnityEngine;

public class CommentData
{

    public CommentData()
    {
    }

    public int id { get; set; }
    public int user_id { get; set; }
    public int note_id { get; set; }
    public string comment { get; set; }
    public UserData user { get; set; }
}
