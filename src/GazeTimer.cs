using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GazeTimer : MonoBehaviour
{
	public float gazeTriggerTime = 2f;
	private float gazeFadeOutTime = 0.75f;

	/// <summary>
	/// The states are 0 while filling, 1 while fading out, and 2 when done, which matches no
	/// branch, so the colours stop changing.
	/// </summary>
	private int gazeState;
	private float gazeTimer;
	private float gazeMaxTimer;
	[SerializeField]
	private Image outerCircle;
	[SerializeField]
	private Image innerCircle;
	private Color outerColor;
	private Color innerColor;
	
	void Start()
	{
		gazeTimer = 0;
		gazeState = 0;
		// The colours are copied from the Inspector, so only their alpha is changed later and the
		// RGB stays as set.
		outerColor = outerCircle.color;
		innerColor = innerCircle.color;
		Debug.Log(outerColor);
		Debug.Log(innerColor);
	}

	void Update()
	{
			gazeTimer += Time.deltaTime;
			gazeMaxTimer += Time.deltaTime;

			if (gazeState == 0)
			{
				// The fill and the outer alpha grow linearly, e.g. at 1 s of the default 2 s both
				// are 0.5.
				outerColor.a = gazeTimer / gazeTriggerTime;
				innerColor.a = 0.5f;
				outerCircle.color = outerColor;
				innerCircle.color = innerColor;
				innerCircle.fillAmount = gazeTimer / gazeTriggerTime;
			}
			else if (gazeState == 1)
			{
				// Both alphas fall from 1 toward 0, e.g. 0.5 at 0.375 s of the default 0.75 s
				// fade.
				outerColor.a = 1 - (gazeTimer / gazeFadeOutTime);
				innerColor.a = 1 - (gazeTimer / gazeFadeOutTime);
				outerCircle.color = outerColor;
				innerCircle.color = innerColor;
			}
			
			if ((gazeTimer > gazeTriggerTime) && gazeState == 0)
			{
				gazeState = 1;
				gazeTimer = 0;
			}
			else if ((gazeTimer > gazeFadeOutTime) && gazeState == 1)
			{
				gazeState = 2;
				gazeTimer = 0;
				// The click fires once, because state 2 matches neither transition branch.
				ExecuteEvents.Execute(this.transform.parent.gameObject,
					new PointerEventData(EventSystem.current),
					ExecuteEvents.pointerClickHandler);
			}
			// gazeMaxTimer is never reset, so the component removes itself after 1.2 times the
			// fill and fade time, e.g. 3.3 s, once the click has fired.
			if (gazeMaxTimer > (gazeTriggerTime + gazeFadeOutTime) * 1.2f)
			{
				Object.DestroyImmediate(this); 
			}
	}
}
