/*
 * cylerelListView is a ListBox that draws its own rows with alternating white and light orange
 * backgrounds and ignores left clicks, so it works as a read-only striped list. OnPaint fills the
 * damaged area with BackColor and then calls OnDrawItem for each row inside it, passing the row's
 * stripe colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AudioBot
{
    class cylerelListView : ListBox
    {
        
        private const int WM_LBUTTONDOWN = 0x0201;

        private bool m_disableSelection = true;

        public cylerelListView() : base ()
        {
            // UserPaint routes all painting through OnPaint below. OwnerDrawFixed gives every row
            // the same height for GetItemRectangle.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            DrawMode = DrawMode.OwnerDrawFixed ;
            SelectionMode = SelectionMode.None ;

        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Guards against the index of -1 that ListBox passes when it is empty or redrawing
            // outside any item.
            if (Items .Count >0 &&
                e .Index >= 0 &&  
                e .Index < Items.Count )
            {
                // Fills the row with the stripe colour passed in from OnPaint. The text is drawn
                // unclipped at the row's top-left corner.
                e.DrawBackground ();
                
                e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, 
                    new SolidBrush(this.ForeColor), new PointF(e.Bounds.X, e.Bounds.Y));
            }

            base.OnDrawItem(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Region iRegion = new Region(e.ClipRectangle);
            e.Graphics.FillRegion(new SolidBrush(this.BackColor),
                                     iRegion);

            Color BackColor1 = Color.White ;
            Color BackColor2 = Color.FromArgb(255, 220, 170);
            Color BackColor3 = Color.Empty;

            if (Items.Count > 0)
            {
                for (int i = 0; i < Items.Count; i++)
                {

                    // Even rows (0, 2, …) get white and odd rows get the orange tint.
                    if (i % 2 != 1)
                        BackColor3 = BackColor1;
                    else
                        BackColor3 = BackColor2;

                    Rectangle irect = this.GetItemRectangle(i);
                    // Only rows overlapping the clip rectangle are drawn, so a partial repaint
                    // skips the rest.
                    if (e.ClipRectangle.IntersectsWith(irect))
                    {
                            OnDrawItem(new DrawItemEventArgs(e.Graphics, this.Font,
                                                     irect, i,
                                                     DrawItemState.Default, this.ForeColor,
                                                     BackColor3));
                        iRegion.Complement(irect);
                    }
                }
            }

            base.OnPaint(e);
        }

        protected override void WndProc(ref Message m)
        {
            // Swallowing the left-button-down message stops clicks from selecting or focusing
            // items while m_disableSelection is true.
            if (m.Msg == WM_LBUTTONDOWN && m_disableSelection)
            {
                return;                 
            }
            base.WndProc(ref m);
        }

    }


}
