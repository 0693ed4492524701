/*
 * A map stage button. Clicking it opens the assigned stage selection dialog. Setting Index renames
 * the GameObject and updates the number label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StageButton : MonoBehaviour, IEventSystemHandler, IPointerClickHandler
{
	[SerializeField]
	protected Image image;

	[SerializeField]
	protected Text text;

	[SerializeField]
	protected StageSelectDialog dialog;

	/// <summary>
	/// ステージ番号
	/// </summary>
	[SerializeField]
	protected int stage;

	void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	{
		// A button without a dialog ignores clicks.
		if ( dialog != null )
		{
			dialog.Open( this );
		}
	}

	public Image Image
	{
		get { return image; }
	}

	public Text Text
	{
		get { return text; }
	}

	public int Index
	{
		get
		{
			return stage;
		}

		set
		{
			// The name and label both follow the stage number, for example "Stage Button 4" and
			// "4". A missing Text only skips the label.
			stage = value;
			name = "Stage Button " + stage.ToString();
			if ( text == null )
			{
				return;
			}
			text.text = stage.ToString();
		}
	}
}
