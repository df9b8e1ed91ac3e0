/*
 * Base user control for login panels that manage a checkbox tree of database objects, holding the
 * export mode and an optional source login control passed through its constructors. Derived
 * controls call CheckChildNode and CheckParentNode to keep tree check states consistent after a
 * node is toggled, and these raise TreeViewChecked for nodes whose state they set, so listeners
 * can follow the selection. CountCheckedTableNodes and CountCheckedNodes read the same tree to
 * report how much is selected, and DBObjectLoaded lets derived classes announce loaded objects.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Data2Data.Base_Classes
{
    public class BaseLogin : UserControl
    {
        #region Props
        /// <summary>
        /// Defaults to gray; derived controls can read or replace it through the protected
        /// property.
        /// </summary>
        private Color _TREEVIEWHEADERNODEFOREGROUNDCOLOR = Color.Gray;
        protected Color TREEVIEWHEADERNODEFOREGROUNDCOLOR
        {
            get { return _TREEVIEWHEADERNODEFOREGROUNDCOLOR; }
            set { _TREEVIEWHEADERNODEFOREGROUNDCOLOR = value; }
        }
        #endregion

        #region Ctors
        public BaseLogin()
        {
            InitializeComponent();
        }

        public BaseLogin(ExportForm.Mode mode)
        {
            InitializeComponent();
            this._mode = mode;
        }

        public BaseLogin(ExportForm.Mode mode, System.Windows.Forms.Control sourceLogin)
        {
            InitializeComponent();
            this._mode = mode;
            this._sourceLogin = sourceLogin;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Set only by the two-argument constructor; it stays null when the parameterless or
        /// mode-only constructor is used.
        /// </summary>
        protected System.Windows.Forms.Control _sourceLogin;
        /// <summary>
        /// Holds the enum's default value unless a constructor taking a mode sets it.
        /// </summary>
        protected ExportForm.Mode _mode;
        protected bool cancelProcessing;
        private System.ComponentModel.IContainer components;

        private int _checkCount;
        public int CheckCount
        {
            get { return _checkCount; }
            set { _checkCount = value; }
        }

        private int _tableCount;
        public int TableCount
        {
            get { return _tableCount; }
            set { _tableCount = value; }
        }
        #endregion

        #region Events

        public delegate void DBObjectLoadedEventHandler(object sender, DBObjectLoadedEventArgs e);
        public event DBObjectLoadedEventHandler DBObjectLoaded;
        protected virtual void OnDBObjectLoaded(DBObjectLoadedEventArgs e)
        {
            // The null check makes raising the event with no subscribers a no-op.
            if (DBObjectLoaded != null) DBObjectLoaded(this, e);
        }

        public delegate void TreeViewCheckedHandler(object sender, TreeViewEventArgs e);
        public event TreeViewCheckedHandler TreeViewChecked;
        protected virtual void OnTreeViewChecked(TreeViewEventArgs e)
        {
            if (TreeViewChecked != null) TreeViewChecked(this, e);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Counts the checked nodes in the table section
        /// </summary>
        protected int CountCheckedTableNodes(TreeNode rootNode)
        {
            int checkedCount = 0;
            // Only the first direct child of rootNode whose text is exactly "TABLES" is scanned,
            // and only its immediate children are counted; deeper nodes are ignored, and 0 is
            // returned when no such child exists.
            foreach (TreeNode parentNode in rootNode.Nodes)
            {
                if (parentNode.Text == "TABLES")
                {
                    foreach (TreeNode node in parentNode.Nodes)
                    {
                        if (node.Checked) checkedCount++;
                    }
                    break;
                }
            }
            return checkedCount;
        }

        protected int CountCheckedNodes(TreeNode rootNode)
        {
            int checkedCount = 0;
            // A null root yields -1, which only the top-level call can see because child
            // collections hold no nulls; otherwise the root counts itself if checked and adds each
            // subtree's count, so a checked root with two checked children and one unchecked child
            // returns 3.
            if (rootNode == null)
            {
                checkedCount = -1;
            }
            else
            {
                if (rootNode.Checked) checkedCount = 1;

                foreach (TreeNode node in rootNode.Nodes)
                {
                    checkedCount += CountCheckedNodes(node);
                }
            }
            return checkedCount;
        }

        protected void CheckChildNode(TreeNode currNode)
        {
            if (currNode != null)
            {
                // Every descendant takes currNode's state, depth-first; each node's Tag must unbox
                // to ExportForm.NodeType or the cast throws. Header nodes change silently, while
                // all others raise TreeViewChecked.
                bool check = currNode.Checked;
                foreach (TreeNode node in currNode.Nodes)
                {
                    node.Checked = check;
                    if ((ExportForm.NodeType)node.Tag != ExportForm.NodeType.HeaderNode)
                    {
                        TreeViewEventArgs e = new TreeViewEventArgs(node, TreeViewAction.Unknown);
                        OnTreeViewChecked(e);
                    }
                    CheckChildNode(node);
                }
            }
        }

        protected void CheckParentNode(TreeNode currNode)
        {
            if (currNode != null)
            {
                TreeNode parentNode = currNode.Parent;
                if (parentNode != null)
                {
                    // Under a table node, a checked child checks the table and raises the event,
                    // but an unchecked child leaves the table as it is, so clearing the table's
                    // last checked child does not clear the table.
                    if ((ExportForm.NodeType)parentNode.Tag == ExportForm.NodeType.TableNode && currNode.Checked)
                    {
                        parentNode.Checked = true;
                        TreeViewEventArgs e = new TreeViewEventArgs(parentNode, TreeViewAction.Unknown);
                        OnTreeViewChecked(e);
                    }
                    else if ((ExportForm.NodeType)parentNode.Tag != ExportForm.NodeType.TableNode)
                    {
                        // Any other parent is cleared first and re-checked at its first checked
                        // child, so it ends checked exactly when at least one child is; header and
                        // schema parents change silently, and other parents raise the event only
                        // when they end checked.
                        parentNode.Checked = false;

                        foreach (TreeNode node in parentNode.Nodes)
                        {
                            if (node.Checked)
                            {
                                parentNode.Checked = true;
                                if ((ExportForm.NodeType)parentNode.Tag == ExportForm.NodeType.HeaderNode || (ExportForm.NodeType)parentNode.Tag == ExportForm.NodeType.SchemaNode) break;
                                TreeViewEventArgs e = new TreeViewEventArgs(parentNode, TreeViewAction.Unknown);
                                OnTreeViewChecked(e);
                                break;
                            }
                        }
                    }

                    // Recursing on the parent repeats the check one level higher, so every
                    // ancestor up to the root is updated.
                    CheckParentNode(parentNode);
                }
            }
        }
        #endregion

        #region Designer Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.SuspendLayout();
            // 
            // BaseLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BaseLogin";
            this.Size = new System.Drawing.Size(390, 150);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
