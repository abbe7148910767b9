// Stand-in for EZGUI's AutoSpriteControlBase, the base of its input-taking controls (EZGUI is not rebuilt here).
using UnityEngine;

public abstract class AutoSpriteControlBase : MonoBehaviour, IUIObject
{
	public delegate void SoundCall(int index);

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;
	public SoundCall soundCall;
	public int soundIndex;
	public bool controlIsEnabled = true;
	public SpriteText spriteText;
	public float width, height;
	public Color color = Color.white;

	protected EZInputDelegate inputDelegate;
	protected EZValueChangedDelegate changeDelegate;

	public virtual string Text
	{
		get { return spriteText == null ? "" : spriteText.Text; }
		set
		{
			if (spriteText == null)
			{
				GameObject go = new GameObject(name + " - Text");
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				spriteText = go.AddComponent<SpriteText>();
			}
			spriteText.Text = value;
		}
	}

	/// <summary>
	/// SetColor and SetSize only store their values here, while EZGUI's versions also retint and
	/// resize the drawn sprite.
	/// </summary>
	public virtual void SetColor(Color c) { color = c; }
	public void SetSize(float w, float h) { width = w; height = h; }

	public void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }
	public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }

	public void OnInput(POINTER_INFO ptr) { OnInput(ref ptr); }

	// As EZGUI's UIManager delivers it: the input delegate sees the event first and may cancel it (NO_CHANGE).
	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!controlIsEnabled || !gameObject.activeInHierarchy) return;
		UIManager manager = UIManager.instance;
		if (manager != null && manager.blockInput) return;
		if (ptr.targetObj == null) ptr.targetObj = this;
		if (inputDelegate != null) inputDelegate(ref ptr);
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) Tapped();
		if (ptr.evt != whenToInvoke) return;
		if (soundCall != null) soundCall(soundIndex);
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke)) scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
	}

	protected virtual void Tapped() { }

	protected void ValueChanged() { if (changeDelegate != null) changeDelegate(this); }
}
