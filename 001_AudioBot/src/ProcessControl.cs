/*
 * Lets the user build an ordered processing chain: they pick plug-ins of three kinds from a sorted
 * catalogue tree and add them to a chain tree by double-click, Return, or drag and drop. Every
 * chain edit changes both the chain tree and
 * Program.Project.Process.ProcessingChain.PlugInInstances, so that node index i and list entry i
 * stay paired, and each chain node's Tag holds that same item. After most edits, UpdateButtons
 * re-evaluates which buttons are usable and OnProjectChanged notifies subscribers. During a drag,
 * a timer scrolls the chain near its edges and drawn marker lines show where a drop will land.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using cylerel.VstHost;
using cylerel.PluginHost;
using AudioBotPlugIns;
using cylerel.PluginHost.Vamp;
using cylerel.Controls;
using cylerel.Licensing;

namespace AudioBot
{
  /// <summary>
  /// Hosts two trees side by side. In the catalogue tree on the left, each node's Tag holds the
  /// listed plug-in object, or null for the kind root nodes. In the chain tree on the right, each
  /// node's Tag holds an IProcessingChainItem.
  /// </summary>
  public class ProcessControl : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// These values are indices into both image lists (cylerel, VST, Vamp at 0, 1, 2). They also
    /// identify root nodes, whose Tag is null, in m_treeProcessings_AfterSelect.
    /// </summary>
    private enum PlugInImages : int
    {
      Cylerel = 0,
      VST = 1,
      Vamp = 2,
    }

    private System.Windows.Forms.TreeView m_treeProcessings;
    private System.Windows.Forms.TreeView m_treeChain;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private cylerelButton m_btnClear;
    private cylerelButton m_btnEdit;
    private cylerelButton m_btnUp;
    private cylerelButton m_btnDown;
    private cylerelButton m_btnRemove;
    private System.Windows.Forms.TextBox m_txtPlugInInfo;
    private System.Windows.Forms.Label label3;
    /// <summary>
    /// Icons for the catalogue tree; catalogue nodes take their ImageIndex from PlugInImages.
    /// </summary>
    private System.Windows.Forms.ImageList m_imageListCylerel;
    /// <summary>
    /// Icons for the chain tree, indexed by each chain item's ImageIndex; the drop-marker drawing
    /// also reads icon widths from this list.
    /// </summary>
    private System.Windows.Forms.ImageList m_imageListChain;
    private cylerelButton m_btnLoad;
    private cylerelButton m_btnSave;

    public ProcessControl()
    {
      InitializeComponent();
    }

    private void ProcessControl_Load(object sender, EventArgs e)
    {
      // RefreshProcessingsTree clears the tree first, so it can also be called again later to
      // rebuild the catalogue.
      RefreshProcessingsTree();

      // The chain is still empty at this point, so only Load ends up enabled.
      UpdateButtons();
    }

    //----------------------------------------------------------------------------------
    public void RefreshProcessingsTree()
    {
      // Clear nodes
      m_treeProcessings.Nodes.Clear();

      TreeNode nodeCylerel = null;
      TreeNode nodeVST = null;
      TreeNode nodeVamp = null;

      // Create root nodes
      if (Program.PlugInManager.Processings.Count > 0)
      {
        // A root node exists only when its kind has at least one plug-in, so the loops below never
        // pass a null parent to AddToProcessingsTree. Elsewhere, a root's null Tag is what marks
        // it as a heading.
        nodeCylerel = new TreeNode("AudioBot Plug Ins");
        nodeCylerel.ImageIndex = nodeCylerel.SelectedImageIndex = (int)PlugInImages.Cylerel;
        m_treeProcessings.Nodes.Add(nodeCylerel);
      }

      if (Program.PlugInManager.VSTPlugIns.Count > 0)
      {
        nodeVST = new TreeNode("VST Plug Ins");
        nodeVST.ImageIndex = nodeVST.SelectedImageIndex = (int)PlugInImages.VST;
        m_treeProcessings.Nodes.Add(nodeVST);
      }

      if (Program.PlugInManager.VampPlugIns.Count > 0)
      {
        nodeVamp = new TreeNode("Vamp Plug Ins");
        nodeVamp.ImageIndex = nodeVamp.SelectedImageIndex = (int)PlugInImages.Vamp;
        m_treeProcessings.Nodes.Add(nodeVamp);
      }

      // AddToProcessingsTree inserts each child in title order, so the order of these loops does
      // not decide the displayed order.
      foreach (IProcessingPlugIn plugin in Program.PlugInManager.Processings)
      {
        AddToProcessingsTree(plugin, nodeCylerel);
      }

      foreach (PluginInfo info in Program.PlugInManager.VSTPlugIns)
      {
        AddToProcessingsTree(info, nodeVST);
      }

      foreach (Plugin info in Program.PlugInManager.VampPlugIns)
      {
        AddToProcessingsTree(info, nodeVamp);
      }
    }

    //----------------------------------------------------------------------------------
    /// <summary>
    /// Update the buttons
    /// </summary>
    private void UpdateButtons()
    {
      // Update the buttons
      m_btnClear.Enabled = m_treeChain.Nodes.Count > 0;
      // Clear and Save need at least one chain entry; Load is usable at all times.
      m_btnSave.Enabled = m_treeChain.Nodes.Count > 0;
      m_btnLoad.Enabled = true;
      m_btnRemove.Enabled = m_treeChain.SelectedNode != null;
      m_btnEdit.Enabled = m_treeChain.SelectedNode != null;

      // Up is enabled for any selected node except the first, and Down for any except the last.
      // With three nodes and index 2 selected, Up is on and Down is off; a single node disables
      // both.
      bool makeActive = false;

      if (m_treeChain.SelectedNode != null)
      {
        makeActive = m_treeChain.SelectedNode.Index > 0;
      }
      m_btnUp.Enabled = makeActive;

      makeActive = false;
      if (m_treeChain.SelectedNode != null)
      {
        makeActive = m_treeChain.SelectedNode.Index != m_treeChain.Nodes.Count - 1;
      }
      m_btnDown.Enabled = makeActive;
    }

    //----------------------------------------------------------------------------------
    private void UpdateProcessingChain()
    {
      // Rebuilds the chain tree from the project's PlugInInstances in list order, so node index i
      // matches list entry i; each node's title, tag and icon all come from its chain item.
      m_treeChain.Nodes.Clear();

      TreeNode nodePlugIn = null;

      foreach (IProcessingChainItem plugIn in Program.Project.Process.ProcessingChain.PlugInInstances)
      {
        nodePlugIn = m_treeChain.Nodes.Add(plugIn.Title);
        nodePlugIn.Tag = plugIn;
        nodePlugIn.ImageIndex = nodePlugIn.SelectedImageIndex = plugIn.ImageIndex;
      }

      UpdateButtons();
    }

    public void UpdateControls()
    {
      // Rebuilds the chain from the project, then sets the embedded commands control to its
      // pre-batch command set.
      UpdateProcessingChain();
      commandsControl1.SetCommands(AudioBot.Controls.CommandsControl.CommandType.PreBatch);
    }

    private void ProcessControl_Resize(object sender, EventArgs e)
    {
      // Stretches the chain tree to end 10 pixels above the button row; with the designer
      // positions, 180 - 10 - 29 gives a height of 141.
      m_treeChain.Height = m_btnClear.Top - 10 - m_treeChain.Top;
    }

    private void btnClear_Click(object sender, EventArgs e)
    {
      // The prompt appears only when the setting asks for it; Cancel leaves the chain untouched
      // and raises no change.
      if (Program.Settings.ConfirmBeforeRemovingPlugIns)
      {
        if (MessageBox.Show("Are you sure you want to clear the processing chain?", "Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
        {
          return;
        }
      }
      // ClearProcessingChain does not touch the buttons, so they are refreshed here before
      // subscribers hear of the change.
      ClearProcessingChain();
      UpdateButtons();

      OnProjectChanged(new EventArgs());
    }

    /// <summary>
    /// Clear the processing chain
    /// </summary>
    public void ClearProcessingChain()
    {
      // Empties both the view and the project's chain so the two stay aligned, then blanks the
      // info box.
      m_treeChain.Nodes.Clear();
      Program.Project.Process.ProcessingChain.Clear();
      ClearPlugInInfo();
    }

    private void m_btnRemove_Click(object sender, EventArgs e)
    {
      RemovePlugIn();

      OnProjectChanged(new EventArgs());
    }

    private void RemovePlugIn()
    {
      if (m_treeChain.SelectedNode != null)
      {
        if (Program.Settings.ConfirmBeforeRemovingPlugIns)
        {
          if (MessageBox.Show("Do you really want to remove this plug-in?", "Confirmation request", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
          {
            return;
          }
        }
        // The list entry is removed first, using the index of the node that is about to go; once
        // the node is removed, that index and the selection it came from are no longer available.
        Program.Project.Process.ProcessingChain.PlugInInstances.RemoveAt(m_treeChain.SelectedNode.Index);
        m_treeChain.Nodes.Remove(m_treeChain.SelectedNode);

        // The info box is blanked only once the chain becomes empty.
        if (m_treeChain.Nodes.Count == 0)
        {
          ClearPlugInInfo();
        }
      }

      UpdateButtons();
    }

    private void m_btnLoad_Click(object sender, EventArgs e)
    {
      // LoadProcessingChain replaces the chain only when the dialog is confirmed; the buttons are
      // refreshed either way.
      LoadProcessingChain();

      UpdateButtons();

      OnProjectChanged(new EventArgs());
    }

    private void m_btnSave_Click(object sender, EventArgs e)
    {
      SaveProcessingChain();

      UpdateButtons();
    }

    private void LoadProcessingChain()
    {
      OpenFileDialog dialog = new OpenFileDialog();
      dialog.FileName = "";
      dialog.InitialDirectory = Program.Settings.DefaultProjectFolder;
      // The filter offers both chain files and project files; the chosen path goes to Process.Read
      // whatever its extension.
      dialog.Filter = "Batch Processor Chains|*.bpc|Batch Processor Projects|*.bpp|All files|*.*";
      dialog.Multiselect = false;
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        // The chain is cleared before reading, so a confirmed dialog discards the current chain.
        // If Read returns false, the tree is not rebuilt and stays empty.
        ClearProcessingChain();

        if (Program.Project.Process.Read(dialog.FileName))
        {
          UpdateProcessingChain();
        }
      }
    }

    //----------------------------------------------------------------------------------
    // saves the processing chain to disk
    private void SaveProcessingChain()
    {
      SaveFileDialog dialog = new SaveFileDialog();
      dialog.FileName = "";
      dialog.InitialDirectory = Program.Settings.DefaultProjectFolder;
      dialog.Filter = "Batch Processor Chains|*.bpc|All files|*.*";
      dialog.OverwritePrompt = true;
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        // Only chain files are offered here; the dialog asks before overwriting an existing file,
        // and Process.Write receives the chosen path.
        Program.Project.Process.Write(dialog.FileName);
      }
    }

    //----------------------------------------------------------------------------------
    /// <summary>
    /// Move the selected plugin up in the processing chain
    /// </summary>
    private void MovePluginUp()
    {
      if (m_treeChain.SelectedNode != null)
      {
        // The node is taken out and reinserted one place higher, then the same move is made on the
        // project list. For nPos = 2, both the node and list entry 2 end at index 1. The first
        // node (nPos = 0) stays where it is.
        int nPos = m_treeChain.SelectedNode.Index;
        if (nPos != 0)
        {
          // Move in gui
          TreeNode node = m_treeChain.SelectedNode;
          m_treeChain.Nodes.RemoveAt(nPos);
          m_treeChain.Nodes.Insert(nPos - 1, node);
          m_treeChain.SelectedNode = m_treeChain.Nodes[nPos - 1];

          // The item is read back from the moved node's Tag, which is the same object stored in
          // the list at nPos.
          IProcessingChainItem chainItem = (IProcessingChainItem)m_treeChain.SelectedNode.Tag;
          Program.Project.Process.ProcessingChain.PlugInInstances.RemoveAt(nPos);
          Program.Project.Process.ProcessingChain.PlugInInstances.Insert(nPos - 1, chainItem);
        }
      }
    }

    //----------------------------------------------------------------------------------
    /// <summary>
    /// Move the selected plugin down in the processing chain
    /// </summary>
    private void MovePluginDown()
    {
      if (m_treeChain.SelectedNode != null)
      {
        // Mirrors MovePluginUp: the last node stays put, and any other moves one place lower in
        // both the tree and the list. With four nodes, nPos = 1 ends at index 2.
        int nPos = m_treeChain.SelectedNode.Index;
        if (nPos != m_treeChain.Nodes.Count - 1)
        {
          // Move in gui
          TreeNode node = m_treeChain.SelectedNode;
          m_treeChain.Nodes.RemoveAt(nPos);
          m_treeChain.Nodes.Insert(nPos + 1, node);
          m_treeChain.SelectedNode = m_treeChain.Nodes[nPos + 1];

          IProcessingChainItem chainItem = (IProcessingChainItem)m_treeChain.SelectedNode.Tag;
          Program.Project.Process.ProcessingChain.PlugInInstances.RemoveAt(nPos);
          Program.Project.Process.ProcessingChain.PlugInInstances.Insert(nPos + 1, chainItem);
        }
      }
    }

    private void MoveSelectionUp()
    {
      if (m_treeChain.SelectedNode != null)
      {
        // Moves only the highlight, not the plug-in, and stops at the first node.
        int pos = m_treeChain.Nodes.IndexOf(m_treeChain.SelectedNode);
        if (pos > 0)
        {
          m_treeChain.SelectedNode = m_treeChain.Nodes[pos - 1];
        }
      }
    }

    private void MoveSelectionDown()
    {
      if (m_treeChain.SelectedNode != null)
      {
        // Moves only the highlight one node down, and stops at the last node.
        int pos = m_treeChain.Nodes.IndexOf(m_treeChain.SelectedNode);
        if (pos < m_treeChain.Nodes.Count - 1)
        {
          m_treeChain.SelectedNode = m_treeChain.Nodes[pos + 1];
        }
      }
    }

    //----------------------------------------------------------------------------------
    /// <summary>
    /// Clears the plugin info box
    /// </summary>
    private void ClearPlugInInfo()
    {
      m_txtPlugInInfo.Text = "";
    }

    private void m_btnEdit_Click(object sender, EventArgs e)
    {
      EditPlugInParameters();

      OnProjectChanged(new EventArgs());
    }

    private void m_btnUp_Click(object sender, EventArgs e)
    {
      MovePluginUp();

      OnProjectChanged(new EventArgs());
    }

    private void m_btnDown_Click(object sender, EventArgs e)
    {
      MovePluginDown();

      OnProjectChanged(new EventArgs());
    }

    private void m_treeProcessings_ItemDrag(object sender, ItemDragEventArgs e)
    {
      // Starts a copy drag whose payload is the catalogue TreeNode itself; the chain's drag
      // handlers tell it apart from chain drags by its TreeView.
      DoDragDrop(e.Item, DragDropEffects.Copy);
    }

    private void m_treeChain_DragEnter(object sender, DragEventArgs e)
    {
      // A drop is accepted only for a TreeNode whose Tag is a plug-in of a known kind or a chain
      // item, so catalogue roots with a null Tag are refused. Drags from the catalogue copy and
      // drags within the chain move. Either way the scroll timer starts, and DragDrop or DragLeave
      // stops it again.
      if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode"))
      {
        TreeNode node = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
        if (node != null)
        {
          if (node.Tag != null)
          {
            if (node.Tag is IProcessingPlugIn || node.Tag is PluginInfo || node.Tag is Plugin || node.Tag is IProcessingChainItem)
            {
              if (node.TreeView == m_treeProcessings)
              {
                e.Effect = DragDropEffects.Copy;
                m_tmrScrollWhilstDragging.Start();
              }
              else
              {
                e.Effect = DragDropEffects.Move;
                m_tmrScrollWhilstDragging.Start();
              }
            }
          }
        }
      }
    }

    private void m_treeChain_DragDrop(object sender, DragEventArgs e)
    {
      if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode"))
      {
        // The drop ends the drag, so auto-scrolling stops here.
        m_tmrScrollWhilstDragging.Stop();

        // The event's screen coordinates are mapped into the chain tree to find the node under the
        // pointer, which is null over empty space.
        Point cpt = m_treeChain.PointToClient(new Point(e.X, e.Y));
        TreeNode nodeOver = m_treeChain.GetNodeAt(cpt.X, cpt.Y);
        TreeNode node = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
        bool insertBelow = false;
        if (nodeOver != null)
        {
          // Determine whether we're dragging onto the top or bottom half
          int nIntoNode = cpt.Y - nodeOver.Bounds.Top;
          // A drop in the lower half of a node inserts after it. With an 18-pixel row, a drop 12
          // pixels down is past the midpoint of 9 and counts as below, while 9 or less counts as
          // above.
          if (nIntoNode > nodeOver.Bounds.Height / 2)
          {
            insertBelow = true;
          }
        }

        if (node.TreeView == m_treeProcessings)
        {
          // For a catalogue drop, AddToProcessingChainTree inserts before the node it is given. So
          // "below" becomes "before the next node", or an append (null) when the hovered node is
          // last; a drop on empty space also appends.
          int posInChain = m_treeChain.Nodes.IndexOf(nodeOver);
          if (insertBelow == false || nodeOver == null)
          {
            AddToProcessingChainTree(node.Tag, nodeOver);
          }
          else
          {
            if (posInChain + 1 < m_treeChain.Nodes.Count)
            {
              AddToProcessingChainTree(node.Tag, m_treeChain.Nodes[posInChain + 1]);
            }
            else
            {
              AddToProcessingChainTree(node.Tag, null);
            }
          }

          OnProjectChanged(new EventArgs());
        }
        else
        {
          // For a chain reorder onto another node, the node and its item are removed first and the
          // target index is read afterwards, since removal can shift it. With A, B, C, D and A
          // dropped on the top half of C, C is at index 1 after removal and A is inserted there,
          // giving B, A, C, D.
          if (nodeOver != null && node != nodeOver)
          {
            // First remove it from old place
            m_treeChain.Nodes.Remove(node);
            IProcessingChainItem chainItem = (IProcessingChainItem)node.Tag;
            Program.Project.Process.ProcessingChain.PlugInInstances.Remove(chainItem);

            // Now insert it in the new position
            int posInChain = m_treeChain.Nodes.IndexOf(nodeOver);
            if (insertBelow == false)
            {
              m_treeChain.Nodes.Insert(posInChain, node);
              Program.Project.Process.ProcessingChain.PlugInInstances.Insert(posInChain, chainItem);
            }
            else
            {
              // Below the last node there is no next index, so the node and item are appended.
              if (posInChain + 1 < m_treeChain.Nodes.Count)
              {
                m_treeChain.Nodes.Insert(posInChain + 1, node);
                Program.Project.Process.ProcessingChain.PlugInInstances.Insert(posInChain + 1, chainItem);
              }
              else
              {
                m_treeChain.Nodes.Add(node);
                Program.Project.Process.ProcessingChain.PlugInInstances.Add(chainItem);
              }
            }

            OnProjectChanged(new EventArgs());
          }
          else if (node != nodeOver)
          {
            // For a chain reorder over empty space, a pointer above the tree's client area puts
            // the node first; anywhere else appends it.
            bool topDrop = false;
            if (cpt.Y < 0)
            {
              topDrop = true;
            }

            // First remove it from old place
            m_treeChain.Nodes.Remove(node);
            IProcessingChainItem chainItem = (IProcessingChainItem)node.Tag;
            Program.Project.Process.ProcessingChain.PlugInInstances.Remove(chainItem);

            if (topDrop)
            {
              m_treeChain.Nodes.Insert(0, node);
              Program.Project.Process.ProcessingChain.PlugInInstances.Insert(0, chainItem);
            }
            else
            {
              m_treeChain.Nodes.Add(node);
              Program.Project.Process.ProcessingChain.PlugInInstances.Add(chainItem);
            }

            OnProjectChanged(new EventArgs());
          }

          m_treeChain.SelectedNode = node;
        }

        // Buttons are refreshed after every TreeNode drop, since the node count and the selected
        // position may have changed.
        UpdateButtons();
      }
    }

    private void m_treeChain_DragOver(object sender, DragEventArgs e)
    {
      TreeNode NodeOver;
      // Uses the current cursor position rather than the event's coordinates to find the hovered
      // node.
      NodeOver = this.m_treeChain.GetNodeAt(this.m_treeChain.PointToClient(Cursor.Position));

      TreeNode NodeMoving;
      NodeMoving = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");

      if (NodeOver != null && NodeMoving != null)
      {
        if (NodeOver != NodeMoving || (NodeOver.Parent != null && NodeOver.Index == NodeOver.Parent.Nodes.Count - 1))
        {
          // OldPos is the hovered node's index; MovingPos is the dragged node's index in the
          // chain, or -1 for a catalogue drag.
          int OldPos = m_treeChain.Nodes.IndexOf(NodeOver);

          int MovingPos = -1;
          if (NodeMoving.TreeView == m_treeChain)
          {
            MovingPos = m_treeChain.Nodes.IndexOf(NodeMoving);
          }

          int nIntoNode = this.m_treeChain.PointToClient(Cursor.Position).Y - NodeOver.Bounds.Top;
          // Refresh erases the previous marker before a new one is drawn. No marker is drawn when
          // the drop would leave the node where it is, for example the dragged node at index 2
          // over the top half of index 3.
          if (nIntoNode <= NodeOver.Bounds.Height / 2)
          {
            this.Refresh();
            if (MovingPos < 0 || MovingPos != OldPos - 1)
            {
              DrawLeafTopPlaceholders(NodeOver);
            }
          }
          else
          {
            this.Refresh();
            // Likewise, the dragged node at index 4 over the bottom half of index 3 would stay
            // where it is, so the line is skipped.
            if (MovingPos < 0 || MovingPos != OldPos + 1)
            {
              DrawLeafBottomPlaceholders(NodeOver);
            }
          }
        }
      }
    }

    private void m_treeChain_DragLeave(object sender, EventArgs e)
    {
      // Leaving the tree stops auto-scrolling and repaints it to erase any drop marker.
      m_tmrScrollWhilstDragging.Stop();
      m_treeChain.Refresh();
    }

    private void m_treeChain_ItemDrag(object sender, ItemDragEventArgs e)
    {
      // Starts a move drag inside the chain; as with catalogue drags, the payload is the TreeNode
      // itself.
      this.DoDragDrop(e.Item, DragDropEffects.Move);
    }

    //----------------------------------------------------------------------------------
    // scrolls the chain when dragging near its top or bottom edge
    private void m_tmrScrollWhilstDragging_Tick(object sender, EventArgs e)
    {
      // Runs every 50 ms while a drag is over the chain. Within 30 pixels of the top it reveals
      // the previous visible node, and within 30 pixels of the bottom edge the next one; with a
      // height of 147 the lower band starts below y = 117. Nothing happens while the pointer is
      // not over a node.
      Point pt = m_treeChain.PointToClient(Control.MousePosition);
      TreeNode node = m_treeChain.GetNodeAt(pt);

      if (node == null)
      {
        return;
      }

      if (pt.Y < 30)
      {
        if (node.PrevVisibleNode != null)
        {
          node = node.PrevVisibleNode;
          node.EnsureVisible();
          m_treeChain.Refresh();
        }
      }
      else if (pt.Y > m_treeChain.Size.Height - 30)
      {
        if (node.NextVisibleNode != null)
        {
          node = node.NextVisibleNode;
          node.EnsureVisible();
          m_treeChain.Refresh();
        }
      }
    }

    private void DrawLeafTopPlaceholders(TreeNode NodeOver)
    {
      // Paints straight onto the tree surface, so the marker lasts only until the next repaint;
      // m_treeChain_DragOver calls Refresh before each draw.
      Graphics g = m_treeChain.CreateGraphics();

      // The marker starts left of the node's icon by subtracting the icon width plus 8 pixels from
      // the label bounds; a 16-pixel icon with label at x = 40 gives left = 16.
      int NodeOverImageWidth = m_treeChain.ImageList.Images[NodeOver.ImageIndex].Size.Width + 8;

      // arrow
      int left = NodeOver.Bounds.Left - NodeOverImageWidth;
      int right = m_treeChain.Width - 4;

      // Five points form a small filled arrowhead, 4 pixels wide and spanning about 4 pixels above
      // and below the node's top edge, at each end of the line.
      Point[] LeftTriangle = new Point[5] { 
					new Point(left, NodeOver.Bounds.Top-4),
					new Point(left, NodeOver.Bounds.Top+4),
					new Point(left+4,NodeOver.Bounds.Y),
					new Point(left+4, NodeOver.Bounds.Top-1),
					new Point(left, NodeOver.Bounds.Top-5)
			};

      Point[] RightTriangle = new Point[5] { 
					new Point(right, NodeOver.Bounds.Top-4), 
					new Point(right, NodeOver.Bounds.Top+4), 
					new Point(right-4, NodeOver.Bounds.Y),
					new Point(right-4, NodeOver.Bounds.Top-1), 
					new Point(right, NodeOver.Bounds.Top-5)
			};

      g.FillPolygon(Brushes.Black, LeftTriangle);
      g.FillPolygon(Brushes.Black, RightTriangle);
      g.DrawLine(new Pen(Color.Black, 2), new Point(left, NodeOver.Bounds.Top), new Point(right, NodeOver.Bounds.Top));
    }

    private void DrawLeafBottomPlaceholders(TreeNode NodeOver)
    {
      // Uses the same geometry as DrawLeafTopPlaceholders, measured from the node's bottom edge
      // instead of its top.
      Graphics g = m_treeChain.CreateGraphics();

      int NodeOverImageWidth = m_treeChain.ImageList.Images[NodeOver.ImageIndex].Size.Width + 8;

      // arrow
      int left = NodeOver.Bounds.Left - NodeOverImageWidth;
      int right = m_treeChain.Width - 4;

      Point[] LeftTriangle = new Point[5] { 
					new Point(left, NodeOver.Bounds.Bottom-4),
					new Point(left, NodeOver.Bounds.Bottom+4),
					new Point(left+4,NodeOver.Bounds.Bottom),
					new Point(left+4, NodeOver.Bounds.Bottom-1),
					new Point(left, NodeOver.Bounds.Bottom-5)
			};

      Point[] RightTriangle = new Point[5] { 
					new Point(right, NodeOver.Bounds.Bottom-4), 
					new Point(right, NodeOver.Bounds.Bottom+4), 
					new Point(right-4, NodeOver.Bounds.Bottom),
					new Point(right-4, NodeOver.Bounds.Bottom-1), 
					new Point(right, NodeOver.Bounds.Bottom-5)
			};

      g.FillPolygon(Brushes.Black, LeftTriangle);
      g.FillPolygon(Brushes.Black, RightTriangle);
      g.DrawLine(new Pen(Color.Black, 2), new Point(left, NodeOver.Bounds.Bottom), new Point(right, NodeOver.Bounds.Bottom));
    }

    private void m_treeProcessings_DoubleClick(object sender, EventArgs e)
    {
      // Inserts a new chain entry before the selected chain node, or appends it when nothing in
      // the chain is selected; roots, with a null Tag, are ignored.
      if (m_treeProcessings.SelectedNode != null)
      {
        if (m_treeProcessings.SelectedNode.Tag != null)
        {
          TreeNode node = m_treeChain.SelectedNode;
          AddToProcessingChainTree(m_treeProcessings.SelectedNode.Tag, node);
          UpdateButtons();
        }
      }

    }

    private void AddToProcessingsTree(Object plug, TreeNode node)
    {
      Object tag = plug;
      string s = "";
      // An object of any other kind keeps an empty title and icon 0.
      int nImageIndex = 0;

      if (plug is IProcessingPlugIn)
      {
        s = ProcessingChainItemCylerel.GetTitle((IProcessingPlugIn)plug);
        nImageIndex = (int)PlugInImages.Cylerel;
      }
      else if (plug is PluginInfo)
      {
        s = ProcessingChainItemVST.GetTitle((PluginInfo)plug);
        nImageIndex = (int)PlugInImages.VST;
      }
      else if (plug is Plugin)
      {
        s = ProcessingChainItemVamp.GetTitle((Plugin)plug);
        nImageIndex = (int)PlugInImages.Vamp;
      }

      TreeNode newNode = null;

      // Keeps children sorted: the new node goes before the first child it does not sort after,
      // and an equal title goes before the existing one. With children Delay and Reverb, adding EQ
      // sorts after Delay but not after Reverb, so it lands at index 1; a title sorting last is
      // appended.
      if (node != null)
      {
        for (int i = 0; i < node.Nodes.Count; i++)
        {
          int comp = string.Compare(s, node.Nodes[i].Text);
          if ((comp <= 0))
          {
            newNode = node.Nodes.Insert(i, s);
            break;
          }
        }
        if (newNode == null)
        {
          newNode = node.Nodes.Add(s);
        }
      }
      else
      {
        // Without a parent, the node becomes a top-level entry.
        newNode = m_treeProcessings.Nodes.Add(s);
      }

      newNode.Tag = tag;
      newNode.ImageIndex = newNode.SelectedImageIndex = nImageIndex;
    }

    private void AddToProcessingChainTree(object tag, TreeNode node)
    {
      // Catalogue roots carry no Tag, so a null tag is ignored.
      if (tag == null)
      {
        return;
      }

      IProcessingChainItem item = null;

      // s feeds only the error message; the node's text comes from item.Title.
      string s = "";
      // Any exception while building the item is logged with the title found so far, which may
      // still be empty, and nothing is added to the chain.
      try
      {
        if (tag is IProcessingPlugIn)
        {
          // A Cylerel entry gets a new instance created from the listed plug-in's GUID, so each
          // chain entry has its own object. VST and Vamp entries are built from the listed object
          // itself.
          Guid guid = ((IPlugIn)(IProcessingPlugIn)tag).GUID;

          AudioBotPlugIns.IProcessingPlugIn plug = (AudioBotPlugIns.IProcessingPlugIn)Program.PlugInManager.CreateCylerelPlugInInstance(guid);
          s = plug.Name;
          item = new ProcessingChainItemCylerel(plug);
        }
        else if (tag is PluginInfo)
        {
          PluginInfo plug = (PluginInfo)tag;
          s = plug.Product;
          item = new ProcessingChainItemVST(plug);
        }
        else if (tag is Plugin)
        {
          Plugin plug = (Plugin)tag;
          s = plug.Name;
          item = new ProcessingChainItemVamp(plug);
        }
      }
      catch (Exception ex)
      {
        Program.LogFile.Write(string.Format("Failed to add {0} to the processing chain: {1}", s, ex.Message), Logging.LogLevel.Error);
      }

      if (item != null)
      {
        TreeNode plugNode = null;

        if (node != null)
        {
          // Insertion goes before the given node. The list index is read from the new node, which
          // takes over node.Index, so node i and list entry i stay paired; with a target at index
          // 1, both the new node and the new item land at index 1.
          plugNode = m_treeChain.Nodes.Insert(node.Index, item.Title);
          Program.Project.Process.ProcessingChain.PlugInInstances.Insert(plugNode.Index, item);
        }
        else
        {
          plugNode = m_treeChain.Nodes.Add(item.Title);
          Program.Project.Process.ProcessingChain.PlugInInstances.Add(item);
        }
        plugNode.Tag = item;
        plugNode.ImageIndex = plugNode.SelectedImageIndex = item.ImageIndex;
      }
    }

    private void m_treeChain_DoubleClick(object sender, EventArgs e)
    {
      EditPlugInParameters();
    }

    private void EditPlugInParameters()
    {
      if (m_treeChain.SelectedNode != null)
      {
        // Chain nodes carry IProcessingChainItem tags; ParentForm is handed to the item's
        // EditParameters.
        IProcessingChainItem item = (IProcessingChainItem)m_treeChain.SelectedNode.Tag;

        item.EditParameters(this.ParentForm);
      }
    }

    private void m_treeProcessings_AfterSelect(object sender, TreeViewEventArgs e)
    {
      if (m_treeProcessings.SelectedNode != null)
      {
        if (m_treeProcessings.SelectedNode.Tag != null)
        {
          m_txtPlugInInfo.Lines = GetDescriptionUsingTag(m_treeProcessings.SelectedNode.Tag);
        }
        else
        {
          // A root has a null Tag, so its kind is read from its icon index and a fixed sentence is
          // shown instead of a description.
          string stype = "";
          if (m_treeProcessings.SelectedNode.ImageIndex == (int)PlugInImages.Cylerel)
          {
            stype = "All AudioBot plugins are listed under this node";
          }
          else if (m_treeProcessings.SelectedNode.ImageIndex == (int)PlugInImages.VST)
          {
            stype = "All VST plugins are listed under this node";
          }
          else if (m_treeProcessings.SelectedNode.ImageIndex == (int)PlugInImages.Vamp)
          {
            stype = "All Vamp plugins are listed under this node";
          }

          m_txtPlugInInfo.Lines = new string[] { stype };
        }
      }
    }

    private string[] GetDescriptionUsingTag(object tag)
    {
      string[] desc = null;

      if (tag is IProcessingPlugIn)
      {
        desc = ProcessingChainItemCylerel.GetDescription((IProcessingPlugIn)tag);
      }
      else if (tag is PluginInfo)
      {
        desc = ProcessingChainItemVST.GetDescription((PluginInfo)tag);
      }
      else if (tag is Plugin)
      {
        desc = ProcessingChainItemVamp.GetDescription((Plugin)tag);
      }
      else
      {
        // Unknown tags give a single empty line, so the info box is blanked rather than left with
        // old text.
        desc = new string[] { "" };
      }

      return desc;
    }

    private void m_treeChain_AfterSelect(object sender, TreeViewEventArgs e)
    {
      if (m_treeChain.SelectedNode != null)
      {
        if (m_treeChain.SelectedNode.Tag is IProcessingChainItem)
        {
          // Only chain items update the text and buttons; selecting a chain node is what enables
          // Remove, Edit and the move buttons.
          m_txtPlugInInfo.Lines = ((IProcessingChainItem)m_treeChain.SelectedNode.Tag).Description;
          UpdateButtons();
        }
      }
    }

    private void m_treeChain_KeyDown(object sender, KeyEventArgs e)
    {
      // The Ctrl+Up and Ctrl+Down checks must come before the plain arrow checks, or a Ctrl+arrow
      // would only move the highlight. Each handled key raises ProjectChanged and suppresses the
      // tree's own handling.
      if (e.KeyCode == Keys.Delete)
      {
        RemovePlugIn();
        e.Handled = true;

        OnProjectChanged(new EventArgs());
      }
      else if (e.KeyCode == Keys.Up && (e.Modifiers & Keys.Control) != 0)
      {
        MovePluginUp();
        e.Handled = true;

        OnProjectChanged(new EventArgs());
      }
      else if (e.KeyCode == Keys.Down && (e.Modifiers & Keys.Control) != 0)
      {
        MovePluginDown();
        e.Handled = true;

        OnProjectChanged(new EventArgs());
      }
      else if (e.KeyCode == Keys.Up)
      {
        MoveSelectionUp();
        e.Handled = true;

        OnProjectChanged(new EventArgs());
      }
      else if (e.KeyCode == Keys.Down)
      {
        MoveSelectionDown();
        e.Handled = true;

        OnProjectChanged(new EventArgs());
      }
      else if (e.KeyCode == Keys.Return)
      {
        EditPlugInParameters();
        e.Handled = true;

        OnProjectChanged(new EventArgs());
      }
    }

    private void m_treeProcessings_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return)
      {
        // Return on a catalogue plug-in adds it before the selected chain node, or at the end when
        // nothing in the chain is selected; roots are ignored.
        if (m_treeProcessings.SelectedNode != null)
        {
          if (m_treeProcessings.SelectedNode.Tag != null)
          {
            TreeNode node = m_treeChain.SelectedNode;
            AddToProcessingChainTree(m_treeProcessings.SelectedNode.Tag, node);
            e.Handled = true;

            OnProjectChanged(new EventArgs());
          }
        }
        return;
      }
    }

    private void m_treeChain_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Every character key is marked handled, so the chain tree acts on no typed characters of
      // its own.
      e.Handled = true;
    }


    private void m_treeProcessings_Enter(object sender, EventArgs e)
    {
      // The info box is shared with the chain tree, so entering the catalogue shows the selected
      // plug-in's description again.
      if (m_treeProcessings.SelectedNode != null)
      {
        if (m_treeProcessings.SelectedNode.Tag != null)
        {
          m_txtPlugInInfo.Lines = GetDescriptionUsingTag(m_treeProcessings.SelectedNode.Tag);
        }
      }
    }

    private void m_treeChain_Enter(object sender, EventArgs e)
    {
      // Entering the chain shows the selected item's description, replacing any catalogue text.
      if (m_treeChain.SelectedNode != null)
      {
        if (m_treeChain.SelectedNode.Tag is IProcessingChainItem)
        {
          m_txtPlugInInfo.Lines = ((IProcessingChainItem)m_treeChain.SelectedNode.Tag).Description;
        }
      }
    }

    private void m_treeChain_MouseDown(object sender, MouseEventArgs e)
    {
      // Selects whatever node is under the pointer, including null over empty space, so a click
      // beside the nodes clears the selection.
      m_treeChain.SelectedNode = m_treeChain.GetNodeAt(e.X, e.Y);
    }

    private void m_treeChain_MouseUp(object sender, MouseEventArgs e)
    {
      // m_treeChain_AfterSelect updates buttons only for a selected chain item, so a cleared
      // selection is handled here to disable Remove, Edit, Up and Down.
      if (m_treeChain.SelectedNode == null)
      {
        UpdateButtons();
      }
    }

    /// <summary>
    /// Backing delegate for ProjectChanged, exposed through explicit add and remove accessors.
    /// </summary>
    private EventHandler ProjectChangedEvent;

    /// <summary>
    /// Raised after user edits to the chain, and public so other code can raise it too; the null
    /// check covers the case of no subscribers.
    /// </summary>
    public void OnProjectChanged(EventArgs args)
    {
      if (ProjectChangedEvent != null)
      {
        ProjectChangedEvent(this, args);
      }
    }
    public event EventHandler ProjectChanged
    {
      add
      {
        ProjectChangedEvent += value;
      }
      remove
      {
        ProjectChangedEvent -= value;
      }
    }
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessControl));
      this.m_treeProcessings = new System.Windows.Forms.TreeView();
      this.m_imageListCylerel = new System.Windows.Forms.ImageList(this.components);
      this.m_treeChain = new System.Windows.Forms.TreeView();
      this.m_imageListChain = new System.Windows.Forms.ImageList(this.components);
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.m_btnRemove = new cylerel.Controls.cylerelButton();
      this.m_txtPlugInInfo = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.m_btnEdit = new cylerel.Controls.cylerelButton();
      this.m_btnDown = new cylerel.Controls.cylerelButton();
      this.m_btnUp = new cylerel.Controls.cylerelButton();
      this.m_btnClear = new cylerel.Controls.cylerelButton();
      this.m_btnLoad = new cylerel.Controls.cylerelButton();
      this.m_btnSave = new cylerel.Controls.cylerelButton();
      this.m_tmrScrollWhilstDragging = new System.Windows.Forms.Timer(this.components);
      this.commandsControl1 = new AudioBot.Controls.CommandsControl();
      this.SuspendLayout();
      // 
      // m_treeProcessings
      // 
      this.m_treeProcessings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)));
      this.m_treeProcessings.BackColor = System.Drawing.Color.DarkGray;
      this.m_treeProcessings.ForeColor = System.Drawing.Color.White;
      this.m_treeProcessings.HideSelection = false;
      this.m_treeProcessings.ImageIndex = 0;
      this.m_treeProcessings.ImageList = this.m_imageListCylerel;
      this.m_treeProcessings.ItemHeight = 18;
      this.m_treeProcessings.Location = new System.Drawing.Point(3, 29);
      this.m_treeProcessings.Name = "m_treeProcessings";
      this.m_treeProcessings.SelectedImageIndex = 0;
      this.m_treeProcessings.Size = new System.Drawing.Size(349, 480);
      this.m_treeProcessings.TabIndex = 3;
      this.m_treeProcessings.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.m_treeProcessings_ItemDrag);
      this.m_treeProcessings.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_treeProcessings_AfterSelect);
      this.m_treeProcessings.DoubleClick += new System.EventHandler(this.m_treeProcessings_DoubleClick);
      this.m_treeProcessings.Enter += new System.EventHandler(this.m_treeProcessings_Enter);
      this.m_treeProcessings.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_treeProcessings_KeyDown);
      // 
      // m_imageListCylerel
      // 
      this.m_imageListCylerel.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListCylerel.ImageStream")));
      this.m_imageListCylerel.TransparentColor = System.Drawing.Color.Transparent;
      this.m_imageListCylerel.Images.SetKeyName(0, "cylerel.bmp");
      this.m_imageListCylerel.Images.SetKeyName(1, "VST.bmp");
      this.m_imageListCylerel.Images.SetKeyName(2, "Vamp.bmp");
      // 
      // m_treeChain
      // 
      this.m_treeChain.AllowDrop = true;
      this.m_treeChain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)));
      this.m_treeChain.BackColor = System.Drawing.Color.DarkGray;
      this.m_treeChain.ForeColor = System.Drawing.Color.White;
      this.m_treeChain.HideSelection = false;
      this.m_treeChain.ImageIndex = 0;
      this.m_treeChain.ImageList = this.m_imageListChain;
      this.m_treeChain.ItemHeight = 18;
      this.m_treeChain.Location = new System.Drawing.Point(364, 29);
      this.m_treeChain.Name = "m_treeChain";
      this.m_treeChain.SelectedImageIndex = 0;
      this.m_treeChain.Size = new System.Drawing.Size(435, 147);
      this.m_treeChain.TabIndex = 3;
      this.m_treeChain.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.m_treeChain_ItemDrag);
      this.m_treeChain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_treeChain_AfterSelect);
      this.m_treeChain.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_treeChain_DragDrop);
      this.m_treeChain.DragEnter += new System.Windows.Forms.DragEventHandler(this.m_treeChain_DragEnter);
      this.m_treeChain.DragOver += new System.Windows.Forms.DragEventHandler(this.m_treeChain_DragOver);
      this.m_treeChain.DragLeave += new System.EventHandler(this.m_treeChain_DragLeave);
      this.m_treeChain.DoubleClick += new System.EventHandler(this.m_treeChain_DoubleClick);
      this.m_treeChain.Enter += new System.EventHandler(this.m_treeChain_Enter);
      this.m_treeChain.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_treeChain_KeyDown);
      this.m_treeChain.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_treeChain_KeyPress);
      this.m_treeChain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_treeChain_MouseDown);
      this.m_treeChain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_treeChain_MouseUp);
      // 
      // m_imageListChain
      // 
      this.m_imageListChain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListChain.ImageStream")));
      this.m_imageListChain.TransparentColor = System.Drawing.Color.Transparent;
      this.m_imageListChain.Images.SetKeyName(0, "cylerel.bmp");
      this.m_imageListChain.Images.SetKeyName(1, "VST.bmp");
      this.m_imageListChain.Images.SetKeyName(2, "Vamp.bmp");
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.ForeColor = System.Drawing.Color.Silver;
      this.label1.Location = new System.Drawing.Point(3, 12);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(107, 14);
      this.label1.TabIndex = 27;
      this.label1.Text = "Available plug-ins";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label2.ForeColor = System.Drawing.Color.Silver;
      this.label2.Location = new System.Drawing.Point(361, 12);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(98, 14);
      this.label2.TabIndex = 27;
      this.label2.Text = "Processing chain";
      // 
      // m_btnRemove
      // 
      this.m_btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_btnRemove.BackColor = System.Drawing.Color.Transparent;
      this.m_btnRemove.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnRemove.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnRemove.ButtonText = "Remove";
      this.m_btnRemove.CornerRadius = 4;
      this.m_btnRemove.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_btnRemove.ForeColor = System.Drawing.Color.LightGray;
      this.m_btnRemove.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
      this.m_btnRemove.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
      this.m_btnRemove.Location = new System.Drawing.Point(625, 180);
      this.m_btnRemove.Name = "m_btnRemove";
      this.m_btnRemove.Pressed = false;
      this.m_btnRemove.Size = new System.Drawing.Size(60, 23);
      this.m_btnRemove.TabIndex = 28;
      this.m_btnRemove.Toggle = false;
      this.m_btnRemove.Click += new System.EventHandler(this.m_btnRemove_Click);
      // 
      // m_txtPlugInInfo
      // 
      this.m_txtPlugInInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_txtPlugInInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(62)))), ((int)(((byte)(62)))));
      this.m_txtPlugInInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_txtPlugInInfo.ForeColor = System.Drawing.Color.Silver;
      this.m_txtPlugInInfo.Location = new System.Drawing.Point(364, 236);
      this.m_txtPlugInInfo.Multiline = true;
      this.m_txtPlugInInfo.Name = "m_txtPlugInInfo";
      this.m_txtPlugInInfo.ReadOnly = true;
      this.m_txtPlugInInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.m_txtPlugInInfo.Size = new System.Drawing.Size(435, 95);
      this.m_txtPlugInInfo.TabIndex = 29;
      // 
      // label3
      // 
      this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.label3.AutoSize = true;
      this.label3.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label3.ForeColor = System.Drawing.Color.Silver;
      this.label3.Location = new System.Drawing.Point(361, 219);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(112, 14);
      this.label3.TabIndex = 27;
      this.label3.Text = "Plug-in Information";
      // 
      // m_btnEdit
      // 
      this.m_btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_btnEdit.BackColor = System.Drawing.Color.Transparent;
      this.m_btnEdit.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnEdit.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnEdit.ButtonText = "Edit...";
      this.m_btnEdit.CornerRadius = 4;
      this.m_btnEdit.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_btnEdit.ForeColor = System.Drawing.Color.LightGray;
      this.m_btnEdit.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
      this.m_btnEdit.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
      this.m_btnEdit.Location = new System.Drawing.Point(563, 180);
      this.m_btnEdit.Name = "m_btnEdit";
      this.m_btnEdit.Pressed = false;
      this.m_btnEdit.Size = new System.Drawing.Size(60, 23);
      this.m_btnEdit.TabIndex = 28;
      this.m_btnEdit.Toggle = false;
      this.m_btnEdit.Click += new System.EventHandler(this.m_btnEdit_Click);
      // 
      // m_btnDown
      // 
      this.m_btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_btnDown.BackColor = System.Drawing.Color.Transparent;
      this.m_btnDown.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnDown.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnDown.ButtonText = "Down";
      this.m_btnDown.CornerRadius = 4;
      this.m_btnDown.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_btnDown.ForeColor = System.Drawing.Color.LightGray;
      this.m_btnDown.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
      this.m_btnDown.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
      this.m_btnDown.Location = new System.Drawing.Point(756, 180);
      this.m_btnDown.Name = "m_btnDown";
      this.m_btnDown.Pressed = false;
      this.m_btnDown.Size = new System.Drawing.Size(47, 23);
      this.m_btnDown.TabIndex = 28;
      this.m_btnDown.Toggle = false;
      this.m_btnDown.Click += new System.EventHandler(this.m_btnDown_Click);
      // 
      // m_btnUp
      // 
      this.m_btnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_btnUp.BackColor = System.Drawing.Color.Transparent;
      this.m_btnUp.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnUp.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnUp.ButtonText = "Up";
      this.m_btnUp.CornerRadius = 4;
      this.m_btnUp.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_btnUp.ForeColor = System.Drawing.Color.LightGray;
      this.m_btnUp.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
      this.m_btnUp.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
      this.m_btnUp.Location = new System.Drawing.Point(707, 180);
      this.m_btnUp.Name = "m_btnUp";
      this.m_btnUp.Pressed = false;
      this.m_btnUp.Size = new System.Drawing.Size(47, 23);
      this.m_btnUp.TabIndex = 28;
      this.m_btnUp.Toggle = false;
      this.m_btnUp.Click += new System.EventHandler(this.m_btnUp_Click);
      // 
      // m_btnClear
      // 
      this.m_btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_btnClear.BackColor = System.Drawing.Color.Transparent;
      this.m_btnClear.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnClear.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnClear.ButtonText = "Clear";
      this.m_btnClear.CornerRadius = 4;
      this.m_btnClear.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_btnClear.ForeColor = System.Drawing.Color.LightGray;
      this.m_btnClear.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
      this.m_btnClear.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
      this.m_btnClear.Location = new System.Drawing.Point(501, 180);
      this.m_btnClear.Name = "m_btnClear";
      this.m_btnClear.Pressed = false;
      this.m_btnClear.Size = new System.Drawing.Size(60, 23);
      this.m_btnClear.TabIndex = 28;
      this.m_btnClear.Toggle = false;
      this.m_btnClear.Click += new System.EventHandler(this.btnClear_Click);
      // 
      // m_btnLoad
      // 
      this.m_btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_btnLoad.BackColor = System.Drawing.Color.Transparent;
      this.m_btnLoad.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnLoad.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnLoad.ButtonText = "Load";
      this.m_btnLoad.CornerRadius = 4;
      this.m_btnLoad.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_btnLoad.ForeColor = System.Drawing.Color.LightGray;
      this.m_btnLoad.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
      this.m_btnLoad.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
      this.m_btnLoad.Location = new System.Drawing.Point(364, 180);
      this.m_btnLoad.Name = "m_btnLoad";
      this.m_btnLoad.Pressed = false;
      this.m_btnLoad.Size = new System.Drawing.Size(60, 23);
      this.m_btnLoad.TabIndex = 28;
      this.m_btnLoad.Toggle = false;
      this.m_btnLoad.Click += new System.EventHandler(this.m_btnLoad_Click);
      // 
      // m_btnSave
      // 
      this.m_btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_btnSave.BackColor = System.Drawing.Color.Transparent;
      this.m_btnSave.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnSave.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
      this.m_btnSave.ButtonText = "Save";
      this.m_btnSave.CornerRadius = 4;
      this.m_btnSave.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_btnSave.ForeColor = System.Drawing.Color.LightGray;
      this.m_btnSave.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
      this.m_btnSave.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
      this.m_btnSave.Location = new System.Drawing.Point(426, 180);
      this.m_btnSave.Name = "m_btnSave";
      this.m_btnSave.Pressed = false;
      this.m_btnSave.Size = new System.Drawing.Size(60, 23);
      this.m_btnSave.TabIndex = 28;
      this.m_btnSave.Toggle = false;
      this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
      // 
      // m_tmrScrollWhilstDragging
      // 
      this.m_tmrScrollWhilstDragging.Interval = 50;
      this.m_tmrScrollWhilstDragging.Tick += new System.EventHandler(this.m_tmrScrollWhilstDragging_Tick);
      // 
      // commandsControl1
      // 
      this.commandsControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.commandsControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
      this.commandsControl1.Location = new System.Drawing.Point(363, 350);
      this.commandsControl1.Name = "commandsControl1";
      this.commandsControl1.Size = new System.Drawing.Size(436, 159);
      this.commandsControl1.TabIndex = 30;
      // 
      // ProcessControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
      this.Controls.Add(this.commandsControl1);
      this.Controls.Add(this.m_txtPlugInInfo);
      this.Controls.Add(this.m_btnRemove);
      this.Controls.Add(this.m_btnEdit);
      this.Controls.Add(this.m_btnSave);
      this.Controls.Add(this.m_btnDown);
      this.Controls.Add(this.m_btnLoad);
      this.Controls.Add(this.m_btnUp);
      this.Controls.Add(this.m_btnClear);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.m_treeChain);
      this.Controls.Add(this.m_treeProcessings);
      this.Name = "ProcessControl";
      this.Size = new System.Drawing.Size(814, 521);
      this.Load += new System.EventHandler(this.ProcessControl_Load);
      this.Resize += new System.EventHandler(this.ProcessControl_Resize);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
    /// <summary>
    /// Owns the image lists and timer created in InitializeComponent, so Dispose releases them.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Drives auto-scrolling during drags; m_treeChain_DragEnter starts it, and DragDrop or
    /// DragLeave stops it.
    /// </summary>
    private System.Windows.Forms.Timer m_tmrScrollWhilstDragging;
    /// <summary>
    /// Command list below the info box; UpdateControls sets it to the pre-batch commands.
    /// </summary>
    private Controls.CommandsControl commandsControl1;
  }
}
