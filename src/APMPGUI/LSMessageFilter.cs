/*
 * Intercepts application messages so one activate message restores the wait form, and holds a
 * counted reference on a native owner from construction until disposal.
 */
using System;
using System.Windows.Forms;

namespace APMPGUI {
	public class LSMessageFilter : IMessageFilter, IDisposable
	{
		private WaitFrm FOwner;
		private unsafe TLSOwner* m_pLSOwner;
		public unsafe LSMessageFilter(TLSOwner* pLSOwner, WaitFrm aOwner)
		{
			m_pLSOwner = pLSOwner;
			if (m_pLSOwner != null)
			{
				Module1.AddRefOwner(m_pLSOwner);
			}
			FOwner = aOwner;
		}

		private unsafe void ReleaseOwner()
		{
			if (m_pLSOwner != null)
			{
				Module1.ReleaseOwner(m_pLSOwner);
			}
			// Clearing the pointer makes a repeated Dispose release nothing.
			this.m_pLSOwner = null;
		}

		public virtual bool PreFilterMessage(ref Message m)
		{
			bool handled = false;
			if (m.Msg == LSPreMessage.XLSXWindowsAppOwner_UWM_ACTIVATE_MSG)
			{
				// Returning true keeps the message from being dispatched further.
				handled = true;
				FOwner.DoShowNormal();
			}
			return handled;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				ReleaseOwner();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
}
}
