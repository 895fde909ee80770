/*
 * A registration dialog that reads a key, asks the native runtime to check it, and closes with OK
 * only when the runtime accepts it. The event handlers pass the public native pointers to Module1.
 * The header buttons and the menu items open link or support texts, or an about box, through the
 * owner pointer. The key box enables the Register button whenever it holds any text. The header
 * strip, its title label and the homepage link drag the window using one shared anchor point and
 * validity flag. Dispose hands the owned native objects back before the base form is disposed.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

using System.Windows.Forms;

namespace APMPGUI {
        public partial class GUIDlgInAppReg : System.Windows.Forms.Form
    {

        /// <summary>
        /// Native objects the handlers pass to the runtime. Once assigned, the product ID, user
        /// name, owner, file, user config and skin belong to the dialog, because FreeResources
        /// gives each of them back on Dispose.
        /// </summary>
        public unsafe TLSFile *m_pLSFile = null;
        public unsafe SByte *m_pProductID = null;
        public unsafe SByte *m_pUsrNam = null;
        public unsafe HWND__ *m_hWndParent = null;
        public unsafe TLSUserConfig *m_pLSUserConfig = null;
        public unsafe TLSErrHandler *m_pLSErrHandler = null;
        public unsafe TLSOwner *m_pLSOwner = null;
        public unsafe TLSSkin *m_pLSSkin = null;
        public unsafe SByte *m_pThisMod = null;
        public unsafe SByte *m_pModID = null;
        /// <summary>
        /// Drag state shared by every drag handler. m_LocPoint is the cursor position at the
        /// left-button press, in the coordinates of the control that was pressed, and
        /// m_bLocPointValid says that point may be used. The flag is cleared only when the form
        /// deactivates.
        /// </summary>
        public bool m_bLocPointValid = false;
        public System.Drawing.Point m_LocPoint = new Point(0, 0);
        public FormBorderStyle m_FormBorderStyle = FormBorderStyle.Sizable;

        /// <summary>
        /// Each pointer is given back with its own matching call and then set to null, so a second
        /// call frees nothing. The user config and skin are deleted through Module1.delete with an
        /// explicit size, not with a release call.
        /// </summary>
        private unsafe void FreeResources() {
            if (m_pProductID != null)
                Module1.ReleaseString(m_pProductID);
            m_pProductID = null;
            
            if (m_pUsrNam != null)
                Module1.ReleaseString(m_pUsrNam);
            m_pUsrNam = null;
            
            if (m_pLSOwner != null)
                Module1.ReleaseOwner(m_pLSOwner);
            m_pLSOwner = null;

            if (m_pLSFile != null)
                Module1.ReleaseFile(m_pLSFile);
            m_pLSFile = null;
            
            if (m_pLSUserConfig != null)
                Module1.delete(m_pLSUserConfig, 728ul);
            m_pLSUserConfig = null;
            
            if (m_pLSSkin != null)
                Module1.delete(m_pLSSkin, 200ul);
            m_pLSSkin = null;

            if (components != null) 
            {
              components.Dispose();
            } 
        }
        private System.Windows.Forms.Panel pnlInfoButton;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSupport;
        private System.Windows.Forms.Button btnShop;
        private System.Windows.Forms.Button btnReg;
        private System.Windows.Forms.Panel pnlInfoHeader;
        private System.Windows.Forms.ToolStrip toolStripTools;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownMenu;
        private System.Windows.Forms.ToolStripMenuItem btnFacebook;
        private System.Windows.Forms.ToolStripMenuItem btnTwitter;
        private System.Windows.Forms.ToolStripMenuItem tbbtnSupport;
        private System.Windows.Forms.ToolStripMenuItem tbbtnAbout;
        private System.Windows.Forms.ToolStripButton btnClose;
        private System.Windows.Forms.ToolStripSeparator tsSepSystem;
        private System.Windows.Forms.ToolStripLabel lblTitle;
        private System.Windows.Forms.ToolStripButton btnInfo;
        private System.Windows.Forms.LinkLabel linkHomepage;
        private System.Windows.Forms.TextBox edtKey;
        private System.Windows.Forms.Label lblRegKey;
        private System.Windows.Forms.ToolStripMenuItem tbbtnDSGVO;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Builds the controls from the resource file and wires their behaviour. The key box
        /// upper-cases typed letters. The title label and homepage link reuse the header panel's
        /// drag handlers, and the info button reuses the About handler. The form starts as TopMost,
        /// and the Shown handler turns that off again.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GUIDlgInAppReg));
            this.pnlInfoButton = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSupport = new System.Windows.Forms.Button();
            this.btnShop = new System.Windows.Forms.Button();
            this.btnReg = new System.Windows.Forms.Button();
            this.pnlInfoHeader = new System.Windows.Forms.Panel();
            this.toolStripTools = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnFacebook = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTwitter = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnSupport = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnDSGVO = new System.Windows.Forms.ToolStripMenuItem();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.tsSepSystem = new System.Windows.Forms.ToolStripSeparator();
            this.lblTitle = new System.Windows.Forms.ToolStripLabel();
            this.btnInfo = new System.Windows.Forms.ToolStripButton();
            this.linkHomepage = new System.Windows.Forms.LinkLabel();
            this.edtKey = new System.Windows.Forms.TextBox();
            this.lblRegKey = new System.Windows.Forms.Label();
            this.pnlInfoButton.SuspendLayout();
            this.pnlInfoHeader.SuspendLayout();
            this.toolStripTools.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlInfoButton
            // 
            this.pnlInfoButton.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.pnlInfoButton, "pnlInfoButton");
            this.pnlInfoButton.Controls.Add(this.btnCancel);
            this.pnlInfoButton.Controls.Add(this.btnSupport);
            this.pnlInfoButton.Controls.Add(this.btnShop);
            this.pnlInfoButton.Controls.Add(this.btnReg);
            this.pnlInfoButton.Name = "pnlInfoButton";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSupport
            // 
            resources.ApplyResources(this.btnSupport, "btnSupport");
            this.btnSupport.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.UseVisualStyleBackColor = true;
            this.btnSupport.Click += new System.EventHandler(this.btnSupport_Click);
            // 
            // btnShop
            // 
            resources.ApplyResources(this.btnShop, "btnShop");
            this.btnShop.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnShop.Name = "btnShop";
            this.btnShop.UseVisualStyleBackColor = true;
            this.btnShop.Click += new System.EventHandler(this.btnShop_Click);
            // 
            // btnReg
            // 
            resources.ApplyResources(this.btnReg, "btnReg");
            this.btnReg.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnReg.Name = "btnReg";
            this.btnReg.UseVisualStyleBackColor = true;
            this.btnReg.Click += new System.EventHandler(this.btnReg_Click);
            // 
            // pnlInfoHeader
            // 
            this.pnlInfoHeader.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.pnlInfoHeader, "pnlInfoHeader");
            this.pnlInfoHeader.Controls.Add(this.toolStripTools);
            this.pnlInfoHeader.Controls.Add(this.linkHomepage);
            this.pnlInfoHeader.Name = "pnlInfoHeader";
            this.pnlInfoHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlInfoHeader_MouseMove);
            this.pnlInfoHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlInfoHeader_MouseDown);
            // 
            // toolStripTools
            // 
            resources.ApplyResources(this.toolStripTools, "toolStripTools");
            this.toolStripTools.BackColor = System.Drawing.Color.Indigo;
            this.toolStripTools.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStripTools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripTools.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStripTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownMenu,
            this.btnClose,
            this.tsSepSystem,
            this.lblTitle,
            this.btnInfo});
            this.toolStripTools.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripTools.Name = "toolStripTools";
            this.toolStripTools.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolStripTools_MouseDown);
            this.toolStripTools.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStripTools_MouseMove);
            // 
            // toolStripDropDownMenu
            // 
            this.toolStripDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.toolStripDropDownMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFacebook,
            this.btnTwitter,
            this.tbbtnSupport,
            this.tbbtnAbout,
            this.tbbtnDSGVO});
            resources.ApplyResources(this.toolStripDropDownMenu, "toolStripDropDownMenu");
            this.toolStripDropDownMenu.Name = "toolStripDropDownMenu";
            // 
            // btnFacebook
            // 
            resources.ApplyResources(this.btnFacebook, "btnFacebook");
            this.btnFacebook.Name = "btnFacebook";
            this.btnFacebook.Click += new System.EventHandler(this.btnFacebook_Click);
            // 
            // btnTwitter
            // 
            resources.ApplyResources(this.btnTwitter, "btnTwitter");
            this.btnTwitter.Name = "btnTwitter";
            this.btnTwitter.Click += new System.EventHandler(this.btnTwitter_Click);
            // 
            // tbbtnSupport
            // 
            resources.ApplyResources(this.tbbtnSupport, "tbbtnSupport");
            this.tbbtnSupport.Name = "tbbtnSupport";
            this.tbbtnSupport.Click += new System.EventHandler(this.tbbtnSupport_Click);
            // 
            // tbbtnAbout
            // 
            resources.ApplyResources(this.tbbtnAbout, "tbbtnAbout");
            this.tbbtnAbout.Name = "tbbtnAbout";
            this.tbbtnAbout.Click += new System.EventHandler(this.tbbtnAbout_Click);
            // 
            // tbbtnDSGVO
            // 
            resources.ApplyResources(this.tbbtnDSGVO, "tbbtnDSGVO");
            this.tbbtnDSGVO.Name = "tbbtnDSGVO";
            this.tbbtnDSGVO.Click += new System.EventHandler(this.tbbtnDSGVO_Click);
            // 
            // btnClose
            // 
            this.btnClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnClose.AutoToolTip = false;
            this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tsSepSystem
            // 
            this.tsSepSystem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.tsSepSystem, "tsSepSystem");
            this.tsSepSystem.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tsSepSystem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tsSepSystem.Name = "tsSepSystem";
            // 
            // lblTitle
            // 
            this.lblTitle.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblTitle.Name = "lblTitle";
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlInfoHeader_MouseMove);
            this.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlInfoHeader_MouseDown);
            // 
            // btnInfo
            // 
            this.btnInfo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnInfo, "btnInfo");
            this.btnInfo.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Click += new System.EventHandler(this.tbbtnAbout_Click);
            // 
            // linkHomepage
            // 
            resources.ApplyResources(this.linkHomepage, "linkHomepage");
            this.linkHomepage.BackColor = System.Drawing.Color.Transparent;
            this.linkHomepage.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.linkHomepage.LinkColor = System.Drawing.Color.White;
            this.linkHomepage.Name = "linkHomepage";
            this.linkHomepage.TabStop = true;
            this.linkHomepage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlInfoHeader_MouseMove);
            this.linkHomepage.Click += new System.EventHandler(this.linkHomepage_Click);
            this.linkHomepage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlInfoHeader_MouseDown);
            // 
            // edtKey
            // 
            resources.ApplyResources(this.edtKey, "edtKey");
            this.edtKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.edtKey.Name = "edtKey";
            this.edtKey.TextChanged += new System.EventHandler(this.edtKey_TextChanged);
            this.edtKey.Leave += new System.EventHandler(this.edtKey_Leave);
            this.edtKey.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edtKey_KeyPress);
            // 
            // lblRegKey
            // 
            resources.ApplyResources(this.lblRegKey, "lblRegKey");
            this.lblRegKey.Name = "lblRegKey";
            // 
            // GUIDlgInAppReg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.edtKey);
            this.Controls.Add(this.lblRegKey);
            this.Controls.Add(this.pnlInfoButton);
            this.Controls.Add(this.pnlInfoHeader);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "GUIDlgInAppReg";
            this.ShowIcon = false;
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.GUIDlgInAppReg_Deactivate);
            this.Shown += new System.EventHandler(this.GUIDlgInAppReg_Shown);
            this.Activated += new System.EventHandler(this.GUIDlgInAppReg_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GUIDlgInAppReg_FormClosing);
            this.pnlInfoButton.ResumeLayout(false);
            this.pnlInfoButton.PerformLayout();
            this.pnlInfoHeader.ResumeLayout(false);
            this.pnlInfoHeader.PerformLayout();
            this.toolStripTools.ResumeLayout(false);
            this.toolStripTools.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

      /// <summary>
      /// Returns false instead of throwing if building the controls fails. The attribute lets the
      /// catch also receive corrupted-state exceptions. After a false result the form may be only
      /// partly built.
      /// </summary>
      [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
      public bool LSInitializeComponent()
      {
        bool tLSResult = true;
        try {
          this.InitializeComponent();
        } catch  {
          tLSResult = false;
        }

        return tLSResult;
      }
      
      #region Events things
      /// <summary>
      /// A press with any button other than the left one leaves the stored anchor unchanged.
      /// </summary>
      private void toolStripTools_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
      {
          //Only let form be moved on left button dragging
          if ((e != null) && (e.Button == MouseButtons.Left))
          {
              //Save current mouse position
              m_LocPoint = e.Location;  
              m_bLocPointValid = true;
          }
      }

      private void toolStripTools_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
      {
        // The form moves by the offset between the cursor and the stored press point. Example: a
        // press at (10, 5) and a move to (14, 8) shift the form 4 right and 3 down. That puts the
        // cursor back at (10, 5) within the control, so the stored point stays the anchor for the
        // whole drag.
        if (m_bLocPointValid)
            //Only let form be moved on left button dragging
            if ((e != null) && (e.Button == MouseButtons.Left))
            {
                //Change location of form 
                this.Left += e.Location.X - m_LocPoint.X;
                this.Top  += e.Location.Y - m_LocPoint.Y; 
            }
      }

      /// <summary>
      /// This handler is also attached to the title label and the homepage link, whose e.Location
      /// is in their own coordinates. Mouse capture keeps the moves on the control that was
      /// pressed, so the press and the moves use the same origin.
      /// </summary>
      private void pnlInfoHeader_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
      {
          //Only let form be moved on left button dragging
          if ((e != null) && (e.Button == MouseButtons.Left))
          {
              //Save current mouse position
              m_LocPoint = e.Location;  
              m_bLocPointValid = true;
          }
      }

      private void pnlInfoHeader_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
      {
        if (m_bLocPointValid)
            //Only let form be moved on left button dragging
            if ((e != null) && (e.Button == MouseButtons.Left))
            {
                //Change location of form 
                this.Left += e.Location.X - m_LocPoint.X;
                this.Top  += e.Location.Y - m_LocPoint.Y; 
            }
      }

      /// <summary>
      /// Sends the close button through the Cancel path, so neither way out sets OK.
      /// </summary>
      private void btnClose_Click(object sender, System.EventArgs e)
      {
          btnCancel_Click(sender, e);
      }
        #endregion

      /// <summary>
      /// Each link handler gets a text from the runtime through the owner and passes it to
      /// GoToInternet; only the text getter differs.
      /// </summary>
      private unsafe void btnFacebook_Click(System.Object sender, System.EventArgs e)
      {
        Module1.GoToInternet(m_pLSOwner, Module1.XLS_TXT_FACEBOOKLINK(m_pLSOwner), false);
      }

      private unsafe void btnTwitter_Click(System.Object sender, System.EventArgs e)
      {
        Module1.GoToInternet(m_pLSOwner, Module1.XLS_TXT_TWITTERLINK(m_pLSOwner), false);
      }

      private unsafe void tbbtnSupport_Click(System.Object sender, System.EventArgs e)
      {
        Module1.GoToInternet(m_pLSOwner, Module1.XLS_MAIL_Support(m_pLSOwner, null), false);
      }

      private unsafe void tbbtnAbout_Click(System.Object sender, System.EventArgs e)
      {
        // The about box gets the program name that the runtime reads from the owner.
        Module1.ShowAboutDialog(m_pLSOwner, null, Module1.XLS_PROGRAM_NAME(m_pLSOwner, null), false);
      }

      private void btnCancel_Click(System.Object sender, System.EventArgs e)
      {
        // Closing without setting DialogResult lets ShowDialog report Cancel.
        this.Close();
      }

      /// <summary>
      /// The runtime checks the key and reports a refusal through the error handler; the dialog
      /// stays open then.
      /// </summary>
      private unsafe void btnReg_Click(System.Object sender, System.EventArgs e)
      {
        if (Module1.CheckRegKey(m_pLSOwner, m_pProductID, edtKey.Text, m_pLSErrHandler))
        {
          // Set before Close, so a caller of ShowDialog gets OK only after the runtime has
          // accepted the key.
          this.DialogResult = DialogResult.OK;
          this.Close();
        }
      }

      private unsafe void btnShop_Click(System.Object sender, System.EventArgs e)
      {
        Module1.GoToInternet(m_pLSOwner, Module1.XLS_TXT_SHOPLINK(m_pLSOwner), false);
      }

      private unsafe void linkHomepage_Click(System.Object sender, System.EventArgs e)
      {
        Module1.GoToInternet(m_pLSOwner, Module1.XLS_TXT_HOMEPAGELINK(m_pLSOwner), false);
      }

      private unsafe void tbbtnDSGVO_Click(System.Object sender, System.EventArgs e)
      {
        Module1.GoToInternet(m_pLSOwner, Module1.XLS_TXT_DSGVOLINK(m_pLSOwner), false);
      }

      private void GUIDlgInAppReg_Activated(System.Object sender, System.EventArgs e)
      {
      }

      private void GUIDlgInAppReg_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
      {
      }

      /// <summary>
      /// Makes the same call as the menu's Support item, so both entry points lead to the same
      /// support target.
      /// </summary>
      private unsafe void btnSupport_Click(System.Object sender, System.EventArgs e)
      {
        Module1.GoToInternet(m_pLSOwner, Module1.XLS_MAIL_Support(m_pLSOwner, null), false);
      }

      private void GUIDlgInAppReg_Shown(System.Object sender, System.EventArgs e)
      {
        // Visible is checked so that nothing is brought forward or focused if the form is hidden
        // by the time Shown fires.
        if (this.Visible) 
        {
          //Make sure form pops up in front of everything WIn 95/98/2000/Me/NT/XP
          this.TopMost = true;
          
          //Wait a moment to give the form a chance to get up and running before showing the 
          //dialog box. The user will see the dialog, but it will still remember the current previous parent's 
          //Hwnd since the form never has a chance to take focus.
          Module1.Delay(50u);
          
          //Restore TopMost back to normal
          this.TopMost = false;
          
          // Puts the caret in the key box so the user can type at once.
          this.edtKey.Focus();
          
        }
      }

      private void edtKey_Leave(System.Object sender, System.EventArgs e)
      {
        // Recomputes the button state on leaving the box. When Register is enabled, focus moves to
        // it, so tabbing out of a filled box lands on Register; an empty box leaves focus where it
        // was going.
        if (edtKey.TextLength > 0) 
          btnReg.Enabled = true;
        else
          btnReg.Enabled = false;
          
        if (btnReg.Enabled)
          btnReg.Focus();
      }

      private void edtKey_TextChanged(System.Object sender, System.EventArgs e)
      {
        // Keeps Register enabled exactly while the box holds at least one character; a single
        // space counts.
        if (edtKey.TextLength > 0) 
          btnReg.Enabled = true;
        else
          btnReg.Enabled = false;
      }

      private void edtKey_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
      {
        // Enter is marked handled so the text box does not process it. Enter moves focus to
        // Register rather than pressing it.
        if (e != null) 
          if (e.KeyChar == '\r')
          {
              e.Handled = true;

              if (btnReg.Enabled)
                  btnReg.Focus();
          }            
      }

      private void GUIDlgInAppReg_Deactivate(System.Object sender, System.EventArgs e)
      {
        m_bLocPointValid = false;  //After mouse goes outside form its no longer valid.
      }

      [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
      protected override void Dispose(bool disposing)
      {
        // Native resources are freed only on the explicit dispose path, and the finally runs the
        // base dispose even if freeing throws. The finalizer path touches only the base form.
        if (disposing) {
          try {
            FreeResources();
          } finally {
            base.Dispose(true);
          }
        } else {
          base.Dispose(false);
        }
      }
    }
}
