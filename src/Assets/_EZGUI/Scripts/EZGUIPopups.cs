/*
 * One EZGUI popup system, reached through static calls on the last instance to awaken. The OK
 * popup, the Yes/No popup and dialog sets exclude each other: each refuses to open, returning
 * false, while any of them is up. The game over and block panels only guard against opening twice.
 * Button taps go through ButtonInput to the press handlers, which lower the panel before running
 * the stored answer. Notes wait in a list sorted by importance, and Update shows them one at a
 * time for NoteTime real seconds each, with a 0.3 second gap between them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popups and dialogs on EZGUI: OK and Yes/No popups, the game over popup, an input block,
/// notes queued by importance and dialog sets played line by line.
/// </summary>
public class EZGUIPopups : MonoBehaviour
{
	public delegate void PopupFunction();
	public delegate void DialogFunction();

	/// <summary>
	/// Lower numbers are more important; no value is numbered 4.
	/// </summary>
	public enum NoteImportance { DEFCON_1 = 1, DEFCON_2 = 2, DEFCON_3 = 3, DEFCON_5 = 5 }

	[System.Serializable]
	public class DialogItem
	{
		public string name;
		public string text;
		public int sound = -1;
	}

	public struct DialogSet
	{
		public DialogItem[] items;
		public DialogFunction callWhenFinish;
	}

	class Note
	{
		public NoteImportance importance;
		public string text;
	}

	public UIPanel OKPanel;
	public SpriteText OKTitle;
	public SpriteText OKMessage;
	public UIButton OKButton;

	public UIPanel YesNoPanel;
	public SpriteText YesNoTitle;
	public SpriteText YesNoMessage;
	public UIButton YesButton;
	public UIButton NoButton;

	public UIPanel GOPanel;
	public UIPanel BlockPanel;

	public UIPanel NotePanel;
	public SpriteText NoteText;
	public float NoteTime = 2.5f;

	public UIPanel DialogPanel;
	public SpriteText DialogName;
	public SpriteText DialogText;
	public UIButton DialogButton;

	private static EZGUIPopups Local;

	private bool mOKUp, mYesNoUp, mGOUp, mBlockUp, mNoteUp;
	private PopupFunction mOK, mYes, mNo;
	private List<Note> mNotes = new List<Note>();
	private float mNoteUntil;
	private DialogSet mDialog;
	private int mDialogIndex = -1;

	void Awake()
	{
		Local = this;
	}

	void Start()
	{
		OKButton.SetInputDelegate(ButtonInput);
		YesButton.SetInputDelegate(ButtonInput);
		NoButton.SetInputDelegate(ButtonInput);
		DialogButton.SetInputDelegate(ButtonInput);
	}

	void ButtonInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		if (ptr.targetObj == OKButton)
			PressOK();
		else if (ptr.targetObj == YesButton)
			PressYes();
		else if (ptr.targetObj == NoButton)
			PressNo();
		else if (ptr.targetObj == DialogButton)
			NextLine();
	}

	bool PopupUp()
	{
		// Game over, block and notes are not counted, so they can appear alongside a popup.
		return mOKUp || mYesNoUp || mDialogIndex >= 0;
	}

	public static bool DisplayOKPopupST(string title, string message, string ok, PopupFunction okFunc)
	{
		if (Local == null || Local.PopupUp())
			return false;
		Local.OKTitle.Text = title;
		Local.OKMessage.Text = message;
		Local.OKButton.Text = ok;
		Local.mOK = okFunc;
		Local.mOKUp = true;
		Local.OKPanel.BringIn();
		return true;
	}

	public static bool DisplayYesNoPopupST(string title, string message, string yes, string no, PopupFunction yesFunc, PopupFunction noFunc)
	{
		if (Local == null || Local.PopupUp())
			return false;
		Local.YesNoTitle.Text = title;
		Local.YesNoMessage.Text = message;
		Local.YesButton.Text = yes;
		Local.NoButton.Text = no;
		Local.mYes = yesFunc;
		Local.mNo = noFunc;
		Local.mYesNoUp = true;
		Local.YesNoPanel.BringIn();
		return true;
	}

	public void PressOK()
	{
		if (!mOKUp)
			return;
		mOKUp = false;
		OKPanel.Dismiss();
		Call(ref mOK);
	}

	public void PressYes()
	{
		if (!mYesNoUp)
			return;
		mYesNoUp = false;
		YesNoPanel.Dismiss();
		// The answer not chosen is dropped, so it cannot run later.
		mNo = null;
		Call(ref mYes);
	}

	public void PressNo()
	{
		if (!mYesNoUp)
			return;
		mYesNoUp = false;
		YesNoPanel.Dismiss();
		mYes = null;
		Call(ref mNo);
	}

	// the popup is down before its answer runs, so the answer may open the next one
	static void Call(ref PopupFunction func)
	{
		PopupFunction f = func;
		func = null;
		if (f != null)
			f();
	}

	// game over
	public static void DisplayGOPopupST()
	{
		if (Local == null || Local.mGOUp)
			return;
		Local.mGOUp = true;
		Local.GOPanel.BringIn();
	}

	public static void DismissGO()
	{
		if (Local == null || !Local.mGOUp)
			return;
		Local.mGOUp = false;
		Local.GOPanel.Dismiss();
	}

	public static void DisplayBlockST()
	{
		if (Local == null || Local.mBlockUp)
			return;
		Local.mBlockUp = true;
		Local.BlockPanel.BringIn();
	}

	public static void DismissBlock()
	{
		if (Local == null || !Local.mBlockUp)
			return;
		Local.mBlockUp = false;
		Local.BlockPanel.Dismiss();
	}

	// the most important note (lowest DEFCON) comes first, equals in the order they came
	public static void QueueNote(NoteImportance importance, string text)
	{
		// Logged even when no instance exists; the note is then dropped.
		Debug.Log("Note (" + importance + "): " + text);
		if (Local == null)
			return;
		int i = 0;
		// Skips every note of equal or greater importance. With a queue of [1,3,3], a new 3 goes
		// in at index 3 and a new 2 at index 1.
		while (i < Local.mNotes.Count && Local.mNotes[i].importance <= importance)
			i++;
		Note note = new Note();
		note.importance = importance;
		note.text = text;
		Local.mNotes.Insert(i, note);
	}

	void Update()
	{
		// notes run on real time: slow motion and pauses don't hold them
		if (Time.realtimeSinceStartup < mNoteUntil)
			return;
		if (mNoteUp)
		{
			mNoteUp = false;
			NotePanel.Dismiss();
			// After hiding a note, wait 0.3 real seconds before showing the next.
			mNoteUntil = Time.realtimeSinceStartup + 0.3f;
		}
		else if (mNotes.Count > 0)
		{
			NoteText.Text = mNotes[0].text;
			// Removed from the queue once shown, so a more important note queued now waits until
			// this one ends.
			mNotes.RemoveAt(0);
			mNoteUp = true;
			mNoteUntil = Time.realtimeSinceStartup + NoteTime;
			NotePanel.BringIn();
		}
	}

	// dialog sets
	public static bool StartDialogSetST(DialogSet ds)
	{
		if (Local == null || Local.PopupUp() || ds.items == null || ds.items.Length == 0)
			return false;
		Local.mDialog = ds;
		// An index of -1 means no dialog; 0 or more is the line being shown.
		Local.mDialogIndex = 0;
		Local.ShowLine();
		Local.DialogPanel.BringIn();
		return true;
	}

	void ShowLine()
	{
		DialogItem item = mDialog.items[mDialogIndex];
		DialogName.Text = item.name;
		DialogText.Text = item.text;
		if (item.sound >= 0)
			SoundManager.PlayDS(item.sound);
	}

	public void NextLine()
	{
		if (mDialogIndex < 0)
			return;
		mDialogIndex++;
		if (mDialogIndex < mDialog.items.Length)
			ShowLine();
		else
			EndDialog();
	}

	void EndDialog()
	{
		mDialogIndex = -1;
		DialogPanel.Dismiss();
		DialogFunction f = mDialog.callWhenFinish;
		// The set is cleared before the finish callback runs, so the callback can start another
		// dialog.
		mDialog = new DialogSet();
		if (f != null)
			f();
	}

	public static bool GetTalking()
	{
		return Local != null && Local.mDialogIndex >= 0;
	}

	public static void DismissTalking()
	{
		// Runs the finish callback too, as a normal end would.
		if (GetTalking())
			Local.EndDialog();
	}
}
