/*
 * A dialog with one or two buttons that runs stored callbacks when a button is clicked. Each Show
 * overload stores its callbacks, sets the body and button texts (localized defaults or caller
 * strings), and lays out the buttons. With one button, accept sits at the centre; with two, cancel
 * sits 100 units left and accept 100 units right. A click runs the matching callback, then, if
 * closeOnClick is set, clears both callbacks and hides the root. The opening property reports
 * whether the root is active.
 */
using UnityEngine;

public class UIConfirmationBox : UISingleton<UIConfirmationBox>
{
    private const string ATips = "k8008";

    private const string CTips = "k8007";

    [SerializeField]
    private GameObject btnAccept;

    [SerializeField]
    private GameObject btnCancel;

    [SerializeField]
    private UILabel labBody;

    [SerializeField]
    private UILabel labAccept;

    [SerializeField]
    private UILabel labCancel;

    private System.Action _onAccept;

    private System.Action _onCancel;

    private Vector3 left;

    private Vector3 right;

    /// <summary>
    /// When false, clicks still run callbacks, but the dialog stays open and the callbacks stay
    /// stored, so a second click runs them again.
    /// </summary>
    public bool closeOnClick = true;

    public GameObject BtnAccept
    {
        get
        {
            return btnAccept;
        }
    }


    public bool opening
    {
        get
        {
            return this.root != null && this.root.activeSelf;
        }
    }

    private void Awake()
    {
        UIEventListener.Get(this.btnAccept).onClick = new UIEventListener.VoidDelegate(this.ClickBtnAccept);
        UIEventListener.Get(this.btnCancel).onClick = new UIEventListener.VoidDelegate(this.ClickBtnCancel);
        this.root.SetActive(false);
        // Offsets are computed once, for example left = (-100, 0, 0), and reused by the two-button
        // overloads.
        this.left = 100f * Vector3.left;
        this.right = 100f * Vector3.right;
    }

    private void ReleaseAndClose()
    {
        this._onAccept = null;
        this._onCancel = null;
        if (this.root != null)
        {
            this.root.SetActive(false);
        }
    }

    /// <summary>
    /// This overload leaves _onCancel as it was, but the cancel button is hidden, so that callback
    /// cannot fire.
    /// </summary>
    public void Show(string body, System.Action onAccept = null)
    {
        this._onAccept = onAccept;
        this.labBody.text = body;
        this.labCancel.text = Localization.Get(UIConfirmationBox.CTips);
        this.labAccept.text = Localization.Get(UIConfirmationBox.ATips);
        this.btnCancel.SetActive(false);
        this.btnAccept.SetActive(true);
        this.btnAccept.transform.localPosition = Vector3.zero;
        this.root.SetActive(true);
    }

    public void Show(string body, System.Action onAccept, System.Action onCancel)
    {
        this._onCancel = onCancel;
        this._onAccept = onAccept;
        this.labBody.text = body;
        this.labCancel.text = Localization.Get(UIConfirmationBox.CTips);
        this.labAccept.text = Localization.Get(UIConfirmationBox.ATips);
        this.btnCancel.SetActive(true);
        this.btnAccept.SetActive(true);
        this.btnCancel.transform.localPosition = this.left;
        this.btnAccept.transform.localPosition = this.right;
        this.root.SetActive(true);
    }

    public void Show(string body, string accept, string cancel, System.Action onAccept, System.Action onCancel = null)
    {
        this._onCancel = onCancel;
        this._onAccept = onAccept;
        this.labBody.text = body;
        this.labCancel.text = cancel;
        this.labAccept.text = accept;
        this.btnCancel.SetActive(true);
        this.btnAccept.SetActive(true);
        this.btnCancel.transform.localPosition = this.left;
        this.btnAccept.transform.localPosition = this.right;
        this.root.SetActive(true);
    }

    /// <summary>
    /// The cancel label is not touched here, since the cancel button is hidden.
    /// </summary>
    public void Show(string body, string accept, System.Action onAccept = null)
    {
        this._onAccept = onAccept;
        this.labBody.text = body;
        this.labAccept.text = accept;
        this.btnCancel.SetActive(false);
        this.btnAccept.SetActive(true);
        this.btnAccept.transform.localPosition = Vector3.zero;
        this.root.SetActive(true);
    }

    private void ClickBtnAccept(GameObject go)
    {
        if (this._onAccept != null)
        {
            this._onAccept();
        }
        // Closing happens after the callback, so a Show called from inside the callback is undone:
        // its callbacks are cleared and the root is hidden.
        if(closeOnClick)
        this.ReleaseAndClose();
    }

    private void ClickBtnCancel(GameObject go)
    {
        if (this._onCancel != null)
        {
            this._onCancel();
        }
        if(closeOnClick)
        this.ReleaseAndClose();
    }

    private void OnDestroy()
    {
        this.btnAccept = null;
        this.btnCancel = null;
        this.labBody = null;
        this._onCancel = null;
        this._onAccept = null;
        // Clears the shared reference inherited from UISingleton, so it does not point at a
        // destroyed dialog.
        UIConfirmationBox._instance = null;
    }
}
