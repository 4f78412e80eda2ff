/*
 * Shows a message and passes the user's accept or decline to the response callback, which must be
 * assigned before either button runs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Alert : MonoBehaviour {

    public Text message;

    public Action<bool> response;

    public void setMessage(string message){

        this.message.text = message;

    }

    public void accept(){

        response(true);

    }

    public void decline(){

        response(false);
    }

    public void loadScreenshare(){

        Instantiate(Resources.Load("ScreenshareSetup", typeof(GameObject)));

    }

}
