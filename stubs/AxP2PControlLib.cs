// Stand-in for the peer-to-peer ActiveX control (AxP2PControlLib). The real control comes with the
// installed product, which is a host part and is not rebuilt here. This plain WinForms control keeps
// the community state the program asks about and draws it as one line of text.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AxP2PControlLib
{
    /// <summary>
    /// The peer-to-peer control: joins its community when its tab is selected, leaves it on Stop()
    /// or on the registered terminate message.
    /// </summary>
    public class AxP2PControl : Control
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern uint RegisterWindowMessage(string strMessage);

        private static readonly uint s_nTerminateMsg = RegisterWindowMessage("g_nrRegMsgP2PTerminateRequested_");

        private static readonly string[] s_arrStatusText = { "inactive", "active", "connected" };

        private readonly string m_strCommunity = "Local community";

        /// <summary>0 inactive, 1 active, 2 connected.</summary>
        private uint m_nStatus;

        /// <summary>
        /// True: the tab is selected, and the control joins its community if it has not. False: only
        /// the tab was left; the community stays as it is.
        /// </summary>
        public void OnTabSelectionChanged(bool bActive)
        {
            if (bActive && m_nStatus == 0)
            {
                m_nStatus = 1;
                Invalidate();
            }
        }

        /// <summary>
        /// The community's name and status (0 inactive, 1 active, 2 connected).
        /// </summary>
        public void GetCommunityStatus(out string strCommunity, out uint nStatus)
        {
            strCommunity = m_strCommunity;
            nStatus = m_nStatus;
        }

        /// <summary>
        /// Leaves the community.
        /// </summary>
        public void Stop()
        {
            m_nStatus = 0;
            Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            if ((uint)m.Msg == s_nTerminateMsg)
            {
                Stop();
            }
            base.WndProc(ref m);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, "Peer to peer: " + s_arrStatusText[m_nStatus], Font, ClientRectangle.Location, ForeColor);
        }
    }
}
