/*
 * A borderless loading splash that polls a status word shared with the native runtime, then hides
 * or closes itself when that word changes. The constructor takes an owner reference and registers
 * a message filter, and FreeResources gives both back. When the form is shown, it sizes itself to
 * the label text. A 50 ms start-up timer then briefly brings it to the front and starts a 50 ms
 * poll. While the word reads NoActivity, the poll rearms. Otherwise DoWaitClose starts tmrClose,
 * which hides the form on the normal status and closes it on any other. The file also holds small
 * holders for native certificate objects and the filter that forwards the activate message.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

using System.Windows.Forms;

namespace APMPGUI {
    public partial class WaitFrm : System.Windows.Forms.Form
    {
      /// <summary>
      /// Values of the shared status word. NoActivity keeps the poll running, and AppNormal makes
      /// the close step hide the form instead of closing it.
      /// </summary>
      private const uint XLSEventEnumeration_esXLNoActivity = 1;
      private const uint XLSEventEnumeration_esXLAppNormal = 3;

      private System.Windows.Forms.Timer tmrClose;
      private IContainer components;
      private System.Windows.Forms.Timer tmrStartUp;
      private System.Windows.Forms.Panel pnlMain;
      private System.Windows.Forms.Timer tmrCheckCloseEvent;
      private System.Windows.Forms.PictureBox pictureBoxLeft;
      private System.Windows.Forms.PictureBox pictureBoxRight;
      private System.Windows.Forms.Label lblLoading;
      private unsafe TLSUserConfig *m_pLSUserConfig = null;
      private bool m_bStartUpTimer = false;
      private bool m_bFreeOLE = false;
      private bool m_bRegAccessHig = false;
      private bool m_bRegAccessAdm = false;
      private unsafe HWND__ *m_hWndParent = null;
      private bool m_bGlobalAbort = false;
      private unsafe TLSErrHandler *m_pLSErrHandler = null;
      private unsafe TLSOwner *m_pLSOwner = null;
      /// <summary>
      /// The status word is read on every poll and close tick, so it must be non-null and stay
      /// valid while those timers run.
      /// </summary>
      private unsafe uint *m_pdwHandle = null;
      /// <summary>
      /// A counter stepped by the poll: 0, 2, …, 98, then back to 0.
      /// </summary>
      private uint m_dwValue = 0;
      private int m_TextLen = 0;
      private int m_TextXPos = 0;
      private float m_TextSize = 0.0f;
      /// <summary>
      /// Drag state. The anchor is set on a left press over the label and cleared when the form
      /// deactivates.
      /// </summary>
      private bool m_bLocPointValid = false;
      private Point m_LocPoint = new Point(0, 0);
      /// <summary>
      /// Magenta doubles as the transparency key in WaitFrm_Load.
      /// </summary>
      private Color m_BackColor = System.Drawing.Color.Magenta;
      private Brush m_BrushColor = new SolidBrush(System.Drawing.Color.Magenta);
      private LSPreMessage m_pPreMessage = null;

      /// <summary>
      /// Takes its own reference on the owner and registers a message filter for itself;
      /// FreeResources gives both back. pdwHandle points to the status word shared with the runtime.
      /// </summary>
      public unsafe WaitFrm(TLSOwner *pLSOwner, uint *pdwHandle)
      {
        this.m_pLSOwner = pLSOwner;
        if (this.m_pLSOwner != null)
            Module1.AddRefOwner(this.m_pLSOwner);
        this.m_pdwHandle = pdwHandle;
        // The filter takes its own owner reference. It stays registered with the application until
        // FreeResources removes it, so the application keeps a reference to this form until
        // Dispose runs.
        this.m_pPreMessage = new LSPreMessage(pLSOwner, this);
        Application.AddMessageFilter(this.m_pPreMessage);
      }

      /// <summary>
      /// Each resource is given back and then cleared, so calling this again frees nothing twice.
      /// </summary>
      private unsafe void FreeResources() {
          // The filter is removed before it is disposed, so no message reaches it after it has
          // dropped its owner reference.
          if (m_pPreMessage != null) {
              Application.RemoveMessageFilter(m_pPreMessage);
              m_pPreMessage.Dispose();
          }
          m_pPreMessage = null;

          if (m_pLSOwner != null)
              Module1.ReleaseOwner(m_pLSOwner);
          m_pLSOwner = null;

          if (components != null)
              components.Dispose();
      }

      /// <summary>
      /// Message 2035 asks the form to show normally and counts as handled; all others are not.
      /// </summary>
      public bool OnMsgApp(Message m)
      {
        if (m.Msg == LSPreMessage.XLSXWindowsAppOwner_UWM_ACTIVATE_MSG)
        {
          this.DoShowNormal();
          return true;
        }
        return false;
      }

      private void WaitFrm_Activated(object sender, System.EventArgs e)
      {
      }

      private void WaitFrm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
      {
      }

      /// <summary>
      /// Both polling timers use 50 ms. tmrClose keeps the Timer default of 100 ms, so the hide or
      /// close happens that long after DoWaitClose.
      /// </summary>
      private void InitializeComponent()
      {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaitFrm));
        this.tmrStartUp = new System.Windows.Forms.Timer(this.components);
        this.tmrClose = new System.Windows.Forms.Timer(this.components);
        this.pnlMain = new System.Windows.Forms.Panel();
        this.lblLoading = new System.Windows.Forms.Label();
        this.tmrCheckCloseEvent = new System.Windows.Forms.Timer(this.components);
        this.pictureBoxLeft = new System.Windows.Forms.PictureBox();
        this.pictureBoxRight = new System.Windows.Forms.PictureBox();
        this.pnlMain.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize) (this.pictureBoxLeft)).BeginInit();
        ((System.ComponentModel.ISupportInitialize) (this.pictureBoxRight)).BeginInit();
        this.SuspendLayout();
        this.tmrStartUp.Interval = 50;
        this.tmrStartUp.Tick += new System.EventHandler(this.tmrStartUp_Tick);
        this.tmrClose.Tick += new System.EventHandler(this.tmrClose_Tick);
        resources.ApplyResources(this.pnlMain, "pnlMain");
        this.pnlMain.BackColor = System.Drawing.Color.Transparent;
        this.pnlMain.Controls.Add(this.lblLoading);
        this.pnlMain.Name = "pnlMain";
        this.lblLoading.BackColor = System.Drawing.Color.Transparent;
        resources.ApplyResources(this.lblLoading, "lblLoading");
        this.lblLoading.Name = "lblLoading";
        this.lblLoading.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblLoading_MouseMove);
        this.lblLoading.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblLoading_MouseDown);
        this.tmrCheckCloseEvent.Interval = 50;
        this.tmrCheckCloseEvent.Tick += new System.EventHandler(this.tmrCheckCloseEvent_Tick);
        resources.ApplyResources(this.pictureBoxLeft, "pictureBoxLeft");
        this.pictureBoxLeft.BackColor = System.Drawing.Color.Transparent;
        this.pictureBoxLeft.Name = "pictureBoxLeft";
        this.pictureBoxLeft.TabStop = false;
        resources.ApplyResources(this.pictureBoxRight, "pictureBoxRight");
        this.pictureBoxRight.BackColor = System.Drawing.Color.Transparent;
        this.pictureBoxRight.Name = "pictureBoxRight";
        this.pictureBoxRight.TabStop = false;
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        resources.ApplyResources(this, "$this");
        this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.ControlBox = false;
        this.Controls.Add(this.pictureBoxRight);
        this.Controls.Add(this.pictureBoxLeft);
        this.Controls.Add(this.pnlMain);
        this.DoubleBuffered = true;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "WaitFrm";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.Deactivate += new System.EventHandler(this.WaitFrm_Deactivate);
        this.Load += new System.EventHandler(this.WaitFrm_Load);
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.WaitFrm_Paint);
        this.Shown += new System.EventHandler(this.WaitFrm_Shown);
        this.Activated += new System.EventHandler(this.WaitFrm_Activated);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WaitFrm_FormClosing);
        this.pnlMain.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize) (this.pictureBoxLeft)).EndInit();
        ((System.ComponentModel.ISupportInitialize) (this.pictureBoxRight)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
      }

      protected override void WndProc(ref Message  m) {
        // Messages sent straight to the window arrive here rather than at the filter. When
        // OnMsgApp handles one, base processing is skipped.
        if (!(this.OnMsgApp(m))) {
          base.WndProc(ref m);
        }
      }

      public bool DoShowNormal()
      {
        return true;
      }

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
      
      public bool DoWaitClose(bool bCloseDialog) {
        // Sets the title text. When asked, it starts tmrClose so that the hide or close happens on
        // a later tick rather than inside the caller.
        this.Text = "closing...";
        
        if (bCloseDialog)
            this.tmrClose.Start();
            
        return true;
      }

      private void WaitFrm_Shown(System.Object sender, System.EventArgs e) 
      {
        // The height is fixed, and the width follows the label's natural text width with a floor
        // of 140. Example: a label measuring 120 with two 13-px pictures gives 140 + 13 + 13 =
        // 166.
        this.Height = 26;
        
        
        // AutoSize is switched on only to measure the label, then off again so the width set below
        // sticks.
        lblLoading.AutoSize = true;
        int iLoadingWidth = lblLoading.Width;
        lblLoading.AutoSize = false;
        
        if (iLoadingWidth < 140)
            iLoadingWidth = 140;
        
        this.Width = iLoadingWidth + pictureBoxLeft.Width + pictureBoxRight.Width;
        pnlMain.Width = iLoadingWidth;
        lblLoading.Width = iLoadingWidth;
        
        // The right picture is placed after the panel, because the panel's width has just changed.
        pictureBoxRight.Left = pnlMain.Right;
        
        
        // Start-up is deferred to a timer so the form is on screen before it is pushed to the
        // front.
        this.tmrStartUp.Enabled = true;
      }

      private void tmrStartUp_Tick(System.Object sender, System.EventArgs e) 
      {
        // Disabled first so this timer runs once. The form is TopMost for 50 ms to come to the
        // front, then returns to normal, and the poll starts here rather than at Shown.
        this.tmrStartUp.Enabled = false;
        this.TopMost = true;
    
        this.tmrCheckCloseEvent.Start();
        
        Module1.Delay(50u);
        this.TopMost = false;
      }

      private unsafe void tmrClose_Tick(System.Object sender, System.EventArgs e) 
      {
        // Stopped first so the hide or close happens once.
        this.tmrClose.Stop();
        
        if (*m_pdwHandle == XLSEventEnumeration_esXLAppNormal)
            this.Hide();
        else
            this.Close();
      }

      private unsafe void tmrCheckCloseEvent_Tick(object sender, System.EventArgs e) 
      {
        // The poll stops itself on each tick and rearms only while the status reads NoActivity, so
        // it ends once DoWaitClose has been called.
        this.tmrCheckCloseEvent.Stop();
          
        if (*m_pdwHandle != XLSEventEnumeration_esXLNoActivity)
            this.DoWaitClose(true);
        else 
        {
          // Example: a counter at 98 goes back to 0, and one at 96 goes to 98.
          if (m_dwValue < 98)
            m_dwValue = m_dwValue + 2;
          else
            m_dwValue = 0;
            
          this.tmrCheckCloseEvent.Enabled = true;
        }
      }

      private void lblLoading_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) 
      {
          //Only let form be moved on left button dragging
          if ((e != null) && (e.Button == MouseButtons.Left))
          {
              //Save current mouse position
              m_LocPoint = e.Location;  
              m_bLocPointValid = true;
          }
      }

      private void lblLoading_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) 
      {
        // The form moves by the offset from the press point. Example: a press at (10, 5) and a
        // move to (14, 8) shift the form by (4, 3).
        if (m_bLocPointValid)
            //Only let form be moved on left button dragging
            if ((e != null) && (e.Button == MouseButtons.Left))
            {
                //Change location of form 
                this.Left += e.Location.X - m_LocPoint.X;
                this.Top  += e.Location.Y - m_LocPoint.Y; 
            }
      }

      private void WaitFrm_Deactivate(object sender, System.EventArgs e) 
      {
        m_bLocPointValid = false;  //After mouse goes outside form its no longer valid.
      }

        //#Description: An event handler invoked to draw the form.
      private void WaitFrm_Paint(object sender, System.Windows.Forms.PaintEventArgs e) 
      {
      }

      private void WaitFrm_Load(object sender, System.EventArgs e) 
      {
        // The background and the transparency key are the same colour, so the form's own
        // background is see-through and only the pictures and label show.
        this.BackColor = m_BackColor;
        this.TransparencyKey = this.BackColor;
      }

      [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
      protected override void Dispose(bool disposing)
      {
        // Native resources are freed only on the explicit path, and the base dispose runs even if
        // freeing throws.
        if (disposing) {
          try {
            this.FreeResources();
          } finally {
            base.Dispose(true);
          }
        } else {
          base.Dispose(false);
        }
      }

    }

}

/// <summary>
/// A plain holder for a validity flag and a native certificate item pointer; it frees nothing by
/// itself.
/// </summary>
public class tag_TAPMLSCertItem : System.Object
{

    public bool bValid;
    

    public unsafe TLSCertItem *pLSCertItem;
    
}


public partial class TAPMLSCertItem : tag_TAPMLSCertItem, IDisposable
{

    /// <summary>
    /// Clearing the pointer after the free means a second call frees nothing.
    /// </summary>
    private unsafe void FreeResources()
    {
        if (pLSCertItem != null)
            Module1.delete(pLSCertItem, (ulong)sizeof(TLSCertItem));
        pLSCertItem = null;
    }

    /// <summary>
    /// Only the explicit path frees the item, and there is no finalizer, so freeing depends on
    /// Dispose being called.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing) {
            this.FreeResources();
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}


/// <summary>
/// The same shape as the certificate item holder, for a native node pointer.
/// </summary>
public class tag_TAPMLSCertNode
{

    public bool bValid;
    
    public unsafe TLSCertNode *pLSCertNode;
    
}

namespace APMPGUI {

    /// #Description: An internal filter class for intercepting and taking action on Application messages.
    public class LSPreMessage : IMessageFilter, IDisposable
    {
        /// <summary>
        /// The message number that both this filter and WaitFrm.OnMsgApp match.
        /// </summary>
        internal const int XLSXWindowsAppOwner_UWM_ACTIVATE_MSG = 2035;

        private unsafe TLSOwner *m_pLSOwner = null;
        private WaitFrm  m_pOwner = null;
        
        /// <summary>
        /// Takes its own owner reference, released in FreeResources, separate from the one WaitFrm
        /// holds.
        /// </summary>
        public unsafe LSPreMessage(TLSOwner *pLSOwner, WaitFrm  pOwner) 
        {
          this.m_pLSOwner = pLSOwner;
          if (this.m_pLSOwner != null)
              Module1.AddRefOwner(this.m_pLSOwner);
          this.m_pOwner = pOwner;
        }

        private unsafe void FreeResources() {
            if (m_pLSOwner != null)
                Module1.ReleaseOwner(m_pLSOwner);
            m_pLSOwner = null;
                
        }

        //#Description: IMessageFilter Interface method that will filter an application message before its posted to the application or any control within.
        public virtual bool PreFilterMessage(ref Message  m) 
        {
          // Returning true stops the message from being dispatched, so a matching posted message
          // goes only to DoShowNormal. Every other message passes on unchanged.
          bool tLSResult = false;
          if (m.Msg == XLSXWindowsAppOwner_UWM_ACTIVATE_MSG) 
          {
            tLSResult = true;
            this.m_pOwner.DoShowNormal();
          }
          
          
          return tLSResult;
        }

        protected virtual void Dispose(bool disposing) 
        {
            // The owner reference is released only on the explicit dispose path.
            if (disposing) {
                FreeResources();
            }
        }

        public void Dispose() 
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

    }

}
