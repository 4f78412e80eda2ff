/*
 * Handles actions on one comment row: toolbar, delete and update requests go to the scene's
 * NoteDetails, and the row's Comment text is kept in sync with its InputField.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommentTools : MonoBehaviour
{
    public GameObject toolbar;
    public InputField input;

    public void Switch()
    {
        NoteDetails n = FindObjectOfType<NoteDetails>();
        n.Switch(toolbar);
    }

    public void deleteComment()
    {
        NoteDetails n = FindObjectOfType<NoteDetails>();
        // The row's GameObject name is passed along with the row itself, so that name must match
        // what NoteDetails.deleteComment expects.
        n.deleteComment(gameObject.name, gameObject);
    }

    public void showInput()
    {
        // The editor's visibility is toggled first, then the input is filled with the shown text
        // so that editing starts from the current comment.
        gameObject.transform.Find("Comment/InputField").gameObject.SetActive(!gameObject.transform.Find("Comment/InputField").gameObject.GetActive());
        input.text = gameObject.transform.Find("Comment").GetComponent<Text>().text;
    }

    public void onInputChanged()
    {
        // Each edit is copied into the visible Text as it is typed, before updateComment sends it.
        gameObject.transform.Find("Comment").GetComponent<Text>().text = input.text;
    }

    public void updateComment()
    {
        NoteDetails n = FindObjectOfType<NoteDetails>();
        n.updateComment(gameObject, input.text);
    }
}
