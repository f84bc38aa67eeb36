/*
 * Fills the UILabel on this object with the caption text for caption_id at Start.
 */
using UnityEngine;
using UnityEngine.UI;


public class CaptionController : MonoBehaviour {

	private UILabel label;
	public string caption_id;

	void Awake()
	{
		label = GetComponent<UILabel>();
	}

	void Start () {
		if( label == null ) return;

		label.text = Util.GetCaption( caption_id) ;


	}
}
