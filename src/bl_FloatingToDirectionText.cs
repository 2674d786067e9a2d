/*
 * Shows a text label above a world position on the root canvas, then animates it in three phases:
 * a drift toward a random offset during the start delay, a timed move toward FloatDirection, and a
 * fade. At the end the object is deactivated, not destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class bl_FloatingToDirectionText : bl_MonoBehaviour
{
	#region Public Variables
	[System.Serializable]
	public class Info : System.Object
	{
		public string Text;
		public Vector3 InitPosition;
		public Vector3 FloatDirection;
		public MinMaxRange DelayDirectionX;
		public MinMaxRange DelayDirectionY;
		public float Speed;
		public float Duration;
		public float StartDelay;
	}
	#endregion
	#region Private Variables
	[Header("Reference")]
	[SerializeField]private Text m_Text;
	Canvas m_Canvas;
	[SerializeField]private CanvasGroup m_Alpha;
    [SerializeField] private AudioClip FinalSound;
    #endregion

    #region Main Methods

    /// <summary>
    /// Instance a floating text with custom value
    /// </summary>
    /// <param name="_info"></param>
  public void Instance(Info _info)
  {
    m_Alpha.alpha = 1;	
    m_Canvas = transform.root.GetComponent<Canvas>();
	    // The position is converted into the root canvas's space, so an object whose root has no
	    // Canvas destroys itself instead.
	    if(m_Canvas == null)
	    {
	       Destroy(gameObject);
	       return;
	    }

	    transform.position = bl_Extensions.CalculatePositionFromTransformToRectTransform(m_Canvas,_info.InitPosition, Camera.main);

    if(m_Text != null)
    {
      m_Text.text = _info.Text;
    }

    StartCoroutine(OnUpdate(_info));
  }
	#endregion
	
	#region Others
	IEnumerator OnUpdate(Info _info)
	{
		// The X and Y offsets are drawn from the two ranges; storing into a Vector2 drops
		// InitPosition's Z.
		Vector2 toDelay = _info.InitPosition + new Vector3(_info.DelayDirectionX.GetRandomValue, _info.DelayDirectionY.GetRandomValue, 0);
		float dspeed = Random.Range(2,5);
		while(_info.StartDelay > 0)//delay of start
		    {
		      transform.position = Vector3.Lerp(transform.position, toDelay, Time.deltaTime * dspeed);
		      _info.StartDelay -= Time.deltaTime;
		      yield return null;
		    }

		float progress = 0;
		// Steps run every 0.02 s, so progress reaches 1 after about Duration seconds: with
		// Duration 2, increment is 0.01, giving 100 steps.
		float increment = (0.02f)/_info.Duration;
		while(progress < 1)//progressive movement
		{
		// FloatDirection serves as a target position here, but as a movement direction in the fade
		// phase below.
		transform.position = Vector3.Lerp(transform.position,_info.FloatDirection, progress);
		progress += increment;
		yield return new WaitForSeconds(0.02f);
		}

		while(m_Alpha.alpha > 0)//disappear
		{
			transform.position += _info.FloatDirection * Time.deltaTime * _info.Speed;
			m_Alpha.alpha -= Time.deltaTime;
			yield return null;
		}

		gameObject.SetActive(false);
	}
	#endregion
}
