using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace MTDR
{
    /// <summary>
    /// On-screen keyboard driven by the knob. clsKeyboard shows it and reads Cancel and
    /// EnteredText after it closes. The letter set is Latin; frmKeyboard_ru_RU passes Cyrillic
    /// letters plus a Latin set that a switch key brings in.
    /// </summary>
    public class frmKeyboard : System.Windows.Forms.Form
    {
        #region Private Members

        /// <summary>
        /// Latin letters, also the second letter set of frmKeyboard_ru_RU.
        /// </summary>
        protected const string c_strLatin = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string c_strDigits = "1234567890";
        /// <summary>
        /// Symbol keys in knob order; the last one is the wide space key.
        /// </summary>
        private const string c_strSymbols = "_-./ ";
        /// <summary>
        /// Symbols allowed per use besides letters and digits. A file name must not hold
        /// \ / : * ? " &lt; &gt; | and job info is stored as Title,Info, so no comma; a cable
        /// type line is split on commas, so no comma or tab.
        /// </summary>
        private const string c_strFileSymbols = "_- ";
        private const string c_strCableTypeSymbols = "_-./ ";

        // Key grid: 11 keys of 44 px per row, 4 px apart, rows every 34 px.
        private const int c_iKeyWidth = 44;
        private const int c_iKeyHeight = 30;
        private const int c_iKeyGap = 4;
        private const int c_iKeysPerRow = 11;
        private const int c_iMargin = 10;
        private const int c_iRowWidth = c_iKeysPerRow * (c_iKeyWidth + c_iKeyGap) - c_iKeyGap;
        private const int c_iWideKeyWidth = 92;

        private Point m_ptForm;
        private Control[] m_ctrlList;
        private int m_iCtrlFocus;
        private clsKeyboard.eKeyboardUse m_eKbUse;

        private bool m_bCancel = true;
        private string m_strStartText = "";
        private string m_strEnteredText = "";

        /// <summary>
        /// Text each character key types, before the case is applied, indexed like m_ctrlList;
        /// null for the special keys and for letter keys the current letter set does not use.
        /// </summary>
        private string[] m_strKeyChars;
        private int m_iNumLetterKeys;
        private string m_strLetters;
        private string m_strAltLetters;
        private bool m_bAltLetters = false;
        private bool m_bUpperCase = true;

        // Position of the next key while the grid is built.
        private int m_iKeyX;
        private int m_iKeyY;

        private Font m_fontKey;
        private Image m_imgBackSpace;
        private Image m_imgBackSpaceReverse;
        private Image m_imgEnter;
        private Image m_imgEnterReverse;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtEntry;
        private System.Windows.Forms.Button btnCase;
        private System.Windows.Forms.Button btnAlphabet;
        private System.Windows.Forms.PictureBox pbxBackSpace;
        private System.Windows.Forms.PictureBox pbxEnter;
        private System.Windows.Forms.Button btnCancel;

        #endregion

        #region Properties

        //**********************************************************************
        /// <summary>
        /// Top-left corner of the form.
        /// </summary>
        public System.Drawing.Point ptLocation
        {
            set { m_ptForm = value; }
        }

        //**********************************************************************
        /// <summary>
        /// Text the edit line starts with; also the EnteredText of a cancelled keyboard.
        /// </summary>
        public string StartText
        {
            set
            {
                m_strStartText = value;
                m_strEnteredText = value;
            }
        }

        //**********************************************************************
        /// <summary>
        /// True unless the keyboard was closed with the Enter key.
        /// </summary>
        public bool Cancel
        {
            get { return m_bCancel; }
        }

        //**********************************************************************
        /// <summary>
        /// The whole edited text after Enter; StartText after a cancel.
        /// </summary>
        public string EnteredText
        {
            get { return m_strEnteredText; }
        }

        #endregion

        #region Constructor

        //**********************************************************************
        public frmKeyboard(clsKeyboard.eKeyboardUse eKbUse)
            : this(eKbUse, c_strLatin, "")
        {
        }

        //**********************************************************************
        /// <summary>
        /// Builds every key for the letter set strLetters; a non-empty strAltLetters adds a key
        /// that switches the letter keys to that set and back. The form size is final on return,
        /// as clsKeyboard centres the form before showing it.
        /// </summary>
        protected frmKeyboard(clsKeyboard.eKeyboardUse eKbUse, string strLetters, string strAltLetters)
        {
            InitializeComponent();
            m_eKbUse = eKbUse;
            m_strLetters = strLetters;
            m_strAltLetters = strAltLetters;

            // A missing image gives null, which leaves the key empty.
            ResourceManager rm = MTDR.Properties.Resources.ResourceManager;
            m_imgBackSpace = (Image)rm.GetObject("key_backspace_92x30");
            m_imgBackSpaceReverse = (Image)rm.GetObject("key_backspace_92x30_reverse");
            m_imgEnter = (Image)rm.GetObject("key_enter_92x30");
            m_imgEnterReverse = (Image)rm.GetObject("key_enter_92x30_reverse");

            vBuild_keys();
        }

        #endregion

        #region Public Methods

        //**********************************************************************
        /// <summary>
        /// str without its last character; "" for "" or null.
        /// </summary>
        public static string strBackSpace(string str)
        {
            if (str == null || str.Length == 0)
            {
                return "";
            }
            return str.Substring(0, str.Length - 1);
        }

        #endregion

        #region Private Methods

        //**********************************************************************
        private void frmKeyboard_Load(object sender, EventArgs e)
        {
            btnCancel.Text = Program.s_clsLang.strGet_text(eLanguageID.Cancel);
            txtEntry.Text = m_strStartText;
            // Focus starts on the first letter key.
            m_iCtrlFocus = 0;
            frmMTDR.s_clsDisplay.vSet_focus(m_ctrlList[m_iCtrlFocus]);
            vShow_key_images();
            Top = m_ptForm.Y;
            Left = m_ptForm.X;
            this.Invalidate();
        }

        /// <summary>
        /// The knob's Left, Right and Enter go to KeyDown; the desktop runtime would use them
        /// to move the input focus between the controls.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }

        //**********************************************************************
        private void frmKeyboard_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only the knob is handled; every key is marked handled so the edit line never
            // receives typing.
            e.Handled = true;
            Keys k = e.KeyCode;
            // Left is the next key and right the previous; the grid wraps at both ends.
            if (frmMTDR.s_clsDisplay.bIsLeft(k))
            {
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iNext_field_wrap(m_ctrlList, m_iCtrlFocus, m_ctrlList.Length);
                vShow_key_images();
            }
            else if (frmMTDR.s_clsDisplay.bIsRight(k))
            {
                m_iCtrlFocus = frmMTDR.s_clsDisplay.iPrev_field_wrap(m_ctrlList, m_iCtrlFocus, m_ctrlList.Length);
                vShow_key_images();
            }
            else if (frmMTDR.s_clsDisplay.bIsEnter(k))
            {
                vProcess_button_press(true);
            }
        }

        //**********************************************************************
        private void vProcess_button_press(bool bSpinKnobPress)
        {
            Control ctrl = m_ctrlList[m_iCtrlFocus];

            if (ctrl == pbxEnter)
            {
                m_bCancel = false;
                m_strEnteredText = txtEntry.Text;
                Close();
            }
            else if (ctrl == btnCancel)
            {
                Close();
            }
            else if (ctrl == pbxBackSpace)
            {
                txtEntry.Text = strBackSpace(txtEntry.Text);
            }
            else if (ctrl == btnCase)
            {
                m_bUpperCase = !m_bUpperCase;
                vSet_key_texts();
            }
            else if (ctrl == btnAlphabet)
            {
                m_bAltLetters = !m_bAltLetters;
                vSet_letter_keys();
                vSet_key_texts();
            }
            else
            {
                txtEntry.Text += strApply_case(m_strKeyChars[m_iCtrlFocus]);
            }
        }

        //**********************************************************************
        /// <summary>
        /// Creates the character keys in knob order (letters, digits, symbols, international
        /// extras), then places the special keys below them and sizes the form.
        /// </summary>
        private void vBuild_keys()
        {
            ArrayList alKeys = new ArrayList();
            ArrayList alChars = new ArrayList();
            ArrayList alExtras = new ArrayList();
            string strVariants;
            string strAll;
            int i;
            int j;

            m_fontKey = new Font("Tahoma", 14F, FontStyle.Bold);
            m_iKeyX = c_iMargin;
            m_iKeyY = txtEntry.Bottom + 8;

            // One key per letter of the longer set; the other set leaves its spare keys hidden.
            m_iNumLetterKeys = Math.Max(m_strLetters.Length, m_strAltLetters.Length);
            for (i = 0; i < m_iNumLetterKeys; i++)
            {
                vAdd_key(alKeys, alChars, "", c_iKeyWidth);
            }
            vNew_row();
            for (i = 0; i < c_strDigits.Length; i++)
            {
                vAdd_key(alKeys, alChars, c_strDigits.Substring(i, 1), c_iKeyWidth);
            }
            vNew_row();
            // The space key takes the rest of the symbol row.
            for (i = 0; i < c_strSymbols.Length - 1; i++)
            {
                vAdd_key(alKeys, alChars, c_strSymbols.Substring(i, 1), c_iKeyWidth);
            }
            vAdd_key(alKeys, alChars, " ", c_iRowWidth - (c_strSymbols.Length - 1) * (c_iKeyWidth + c_iKeyGap));
            vNew_row();

            if (Program.s_clsCfg.UseInternationalKeybrd)
            {
                // Variants of a letter come from the language file as one string that starts
                // with the base letter, e.g. "aàáâä"; each variant after it gets a key.
                strAll = m_strLetters + m_strAltLetters;
                for (i = 0; i < strAll.Length; i++)
                {
                    strVariants = Program.s_clsLang.strGet_overloaded_chars(strAll.Substring(i, 1).ToLowerInvariant());
                    for (j = 1; j < strVariants.Length; j++)
                    {
                        alExtras.Add(strVariants.Substring(j, 1));
                    }
                }
                // null and {""} both mean no missing characters.
                if (Program.s_clsLang.MissingChars != null)
                {
                    foreach (string str in Program.s_clsLang.MissingChars)
                    {
                        if (str != "")
                        {
                            alExtras.Add(str);
                        }
                    }
                }
                foreach (string str in alExtras)
                {
                    vAdd_key(alKeys, alChars, str, c_iKeyWidth);
                }
                if (alExtras.Count > 0)
                {
                    vNew_row();
                }
            }

            // Bottom row: case, the letter set switch when there is a second set, backspace,
            // enter and cancel, which takes the rest of the row.
            vAdd_special_key(alKeys, alChars, btnCase);
            if (m_strAltLetters != "")
            {
                btnAlphabet = new Button();
                btnAlphabet.Font = m_fontKey;
                btnAlphabet.Size = new Size(c_iWideKeyWidth, c_iKeyHeight);
                btnAlphabet.TabStop = false;
                this.Controls.Add(btnAlphabet);
                vAdd_special_key(alKeys, alChars, btnAlphabet);
            }
            vAdd_special_key(alKeys, alChars, pbxBackSpace);
            vAdd_special_key(alKeys, alChars, pbxEnter);
            btnCancel.Width = c_iMargin + c_iRowWidth - m_iKeyX;
            vAdd_special_key(alKeys, alChars, btnCancel);
            vNew_row();

            m_ctrlList = (Control[])alKeys.ToArray(typeof(Control));
            m_strKeyChars = (string[])alChars.ToArray(typeof(string));
            this.ClientSize = new Size(c_iRowWidth + 2 * c_iMargin, m_iKeyY + c_iMargin - c_iKeyGap);

            // Keys outside the character set of this use are disabled, which the knob skips.
            for (i = m_iNumLetterKeys; i < m_strKeyChars.Length; i++)
            {
                if (m_strKeyChars[i] != null && !bAllowed(m_strKeyChars[i]))
                {
                    frmMTDR.s_clsDisplay.vSet_disabled(m_ctrlList[i]);
                }
            }
            vSet_letter_keys();
            vSet_key_texts();
        }

        //**********************************************************************
        /// <summary>
        /// Adds a character key at the next grid position, starting a new row when it does not
        /// fit in this one.
        /// </summary>
        private void vAdd_key(ArrayList alKeys, ArrayList alChars, string strChar, int iWidth)
        {
            Button btn = new Button();

            if (m_iKeyX + iWidth > c_iMargin + c_iRowWidth)
            {
                vNew_row();
            }
            btn.Font = m_fontKey;
            btn.Location = new Point(m_iKeyX, m_iKeyY);
            btn.Size = new Size(iWidth, c_iKeyHeight);
            btn.TabStop = false;
            this.Controls.Add(btn);
            alKeys.Add(btn);
            alChars.Add(strChar);
            m_iKeyX += iWidth + c_iKeyGap;
        }

        //**********************************************************************
        private void vAdd_special_key(ArrayList alKeys, ArrayList alChars, Control ctrl)
        {
            ctrl.Location = new Point(m_iKeyX, m_iKeyY);
            alKeys.Add(ctrl);
            alChars.Add(null);
            m_iKeyX += ctrl.Width + c_iKeyGap;
        }

        //**********************************************************************
        private void vNew_row()
        {
            // A row that holds no key yet is not ended again.
            if (m_iKeyX != c_iMargin)
            {
                m_iKeyX = c_iMargin;
                m_iKeyY += c_iKeyHeight + c_iKeyGap;
            }
        }

        //**********************************************************************
        /// <summary>
        /// Gives the letter keys the letters of the current set; keys the set does not use are
        /// hidden and disabled so the knob skips them.
        /// </summary>
        private void vSet_letter_keys()
        {
            string strLetters = m_bAltLetters ? m_strAltLetters : m_strLetters;
            int i;

            for (i = 0; i < m_iNumLetterKeys; i++)
            {
                if (i < strLetters.Length)
                {
                    m_strKeyChars[i] = strLetters.Substring(i, 1);
                    m_ctrlList[i].Visible = true;
                    m_ctrlList[i].Enabled = true;
                }
                else
                {
                    m_strKeyChars[i] = null;
                    m_ctrlList[i].Visible = false;
                    m_ctrlList[i].Enabled = false;
                }
            }
        }

        //**********************************************************************
        /// <summary>
        /// Writes the key captions in the current case. The case key shows the letters it
        /// switches to, the set switch key the letters of the other set.
        /// </summary>
        private void vSet_key_texts()
        {
            int i;

            for (i = 0; i < m_strKeyChars.Length; i++)
            {
                // The space key keeps a blank caption.
                if (m_strKeyChars[i] != null && m_strKeyChars[i] != " ")
                {
                    m_ctrlList[i].Text = strApply_case(m_strKeyChars[i]);
                }
            }
            if (m_bAltLetters)
            {
                btnCase.Text = strSample(m_strAltLetters, !m_bUpperCase);
            }
            else
            {
                btnCase.Text = strSample(m_strLetters, !m_bUpperCase);
            }
            if (btnAlphabet != null)
            {
                if (m_bAltLetters)
                {
                    btnAlphabet.Text = strSample(m_strLetters, m_bUpperCase);
                }
                else
                {
                    btnAlphabet.Text = strSample(m_strAltLetters, m_bUpperCase);
                }
            }
        }

        //**********************************************************************
        /// <summary>
        /// First three letters of a set in upper or lower case, e.g. "abc".
        /// </summary>
        private string strSample(string strLetters, bool bUpperCase)
        {
            string str = strLetters.Substring(0, 3);

            if (bUpperCase)
            {
                return str.ToUpperInvariant();
            }
            return str.ToLowerInvariant();
        }

        //**********************************************************************
        private string strApply_case(string str)
        {
            if (m_bUpperCase)
            {
                return str.ToUpperInvariant();
            }
            return str.ToLowerInvariant();
        }

        //**********************************************************************
        /// <summary>
        /// True when every character of strKey is a letter, a digit or a symbol allowed for this
        /// use.
        /// </summary>
        private bool bAllowed(string strKey)
        {
            string strSymbols = (m_eKbUse == clsKeyboard.eKeyboardUse.CABLE_TYPE) ? c_strCableTypeSymbols : c_strFileSymbols;

            foreach (char c in strKey)
            {
                if (!char.IsLetterOrDigit(c) && strSymbols.IndexOf(c) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        //**********************************************************************
        /// <summary>
        /// The image keys show their reversed image while they have the knob focus, since an
        /// opaque image hides the focus colour.
        /// </summary>
        private void vShow_key_images()
        {
            if (m_ctrlList[m_iCtrlFocus] == pbxBackSpace)
            {
                pbxBackSpace.Image = m_imgBackSpaceReverse;
            }
            else
            {
                pbxBackSpace.Image = m_imgBackSpace;
            }
            if (m_ctrlList[m_iCtrlFocus] == pbxEnter)
            {
                pbxEnter.Image = m_imgEnterReverse;
            }
            else
            {
                pbxEnter.Image = m_imgEnter;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.txtEntry = new System.Windows.Forms.TextBox();
            this.btnCase = new System.Windows.Forms.Button();
            this.pbxBackSpace = new System.Windows.Forms.PictureBox();
            this.pbxEnter = new System.Windows.Forms.PictureBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtEntry
            // 
            this.txtEntry.BackColor = System.Drawing.SystemColors.Control;
            this.txtEntry.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.txtEntry.Location = new System.Drawing.Point(10, 8);
            this.txtEntry.Name = "txtEntry";
            this.txtEntry.ReadOnly = true;
            this.txtEntry.Size = new System.Drawing.Size(524, 29);
            this.txtEntry.TabIndex = 0;
            this.txtEntry.TabStop = false;
            // 
            // btnCase
            // 
            this.btnCase.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnCase.Location = new System.Drawing.Point(10, 215);
            this.btnCase.Name = "btnCase";
            this.btnCase.Size = new System.Drawing.Size(92, 30);
            this.btnCase.TabIndex = 1;
            this.btnCase.TabStop = false;
            this.btnCase.Text = "abc";
            // 
            // pbxBackSpace
            // 
            this.pbxBackSpace.Location = new System.Drawing.Point(106, 215);
            this.pbxBackSpace.Name = "pbxBackSpace";
            this.pbxBackSpace.Size = new System.Drawing.Size(92, 30);
            this.pbxBackSpace.TabIndex = 2;
            this.pbxBackSpace.TabStop = false;
            // 
            // pbxEnter
            // 
            this.pbxEnter.Location = new System.Drawing.Point(202, 215);
            this.pbxEnter.Name = "pbxEnter";
            this.pbxEnter.Size = new System.Drawing.Size(92, 30);
            this.pbxEnter.TabIndex = 3;
            this.pbxEnter.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(298, 215);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(236, 30);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "cancel";
            // 
            // frmKeyboard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(544, 251);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pbxEnter);
            this.Controls.Add(this.pbxBackSpace);
            this.Controls.Add(this.btnCase);
            this.Controls.Add(this.txtEntry);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmKeyboard";
            this.Load += new System.EventHandler(this.frmKeyboard_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmKeyboard_KeyDown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
