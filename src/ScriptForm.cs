/*
 * Edits a design's script text in a plain text box and writes every edit straight back to the
 * design, marking it uncompiled. Load fills the editor with CRLF line ends while the loading flag
 * is set, so that fill is not taken as an edit. It then lists the functions and shows the
 * simulator state, and Shown jumps to seekLine if one was given. Caret moves by key or mouse
 * refresh the line and column label, which also looks up the word at the caret as a global of the
 * design's script and shows its simulated value. Compiling is handed to the owning DocForm and is
 * disabled while the simulator is active.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CodeScript;

namespace CANcreate
{
    // Editor of a design's code script (design.codeScript), opened by DocForm.ShowCodeScript.
    internal class ScriptForm : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolStrip toolStrip;
        private ToolStripButton compileButton;
        private ToolStripLabel functionLabel;
        private ToolStripComboBox functionList;
        private TextBox editor;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel positionLabel;
        private ToolStripStatusLabel simulatorLabel;
        private ToolStripStatusLabel variableLabel;

        /// <summary>
        /// Set once the form has closed; nothing here clears it again.
        /// </summary>
        public bool wasClosed;
        public string document;
        public Design design;
        public DocForm docForm;
        /// <summary>
        /// A 1-based line to jump to when the form is shown; 0 or less leaves the caret at the
        /// start of the text.
        /// </summary>
        public int seekLine = -1;
        public int seekColumn = -1;

        /// <summary>
        /// True only while Load fills the editor, so editor_TextChanged ignores that fill.
        /// </summary>
        private bool loading;

        public ScriptForm()
        {
            InitializeComponent();
        }

        private void ScriptForm_Load(object sender, EventArgs e)
        {
            Text = "Code Script - " + docForm.Text;
            loading = true;
            // Turns any mix of LF and CRLF into CRLF, which the multi-line TextBox needs to break
            // lines: "a\r\nb\nc" becomes "a\nb\nc" and then "a\r\nb\r\nc".
            editor.Text = document.Replace("\r\n", "\n").Replace("\n", "\r\n");
            loading = false;
            BuildFunctionList();
            UpdateSimulatorButtonState();
        }

        private void ScriptForm_Shown(object sender, EventArgs e)
        {
            if (seekLine > 0)
                SeekCodeLine(seekLine, seekColumn);
            else
                editor.Select(0, 0);
        }

        private void ScriptForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            wasClosed = true;
        }

        // Lists the methods of the script text: a type followed by a method name outside any braces.
        public void BuildFunctionList()
        {
            functionList.Items.Clear();
            // Comments are removed first so commented-out code adds no entries; a null token list
            // leaves the list empty.
            List<Token> tokenList = CodeScript.Parse.CreateTokenList(CodeScript.Parse.RemoveComments(editor.Text).ToString());
            if (tokenList == null)
                return;
            // Brace depth; only names at depth 0 are outside every body.
            int depth = 0;
            for (int i = 0; i < tokenList.Count; i++)
            {
                Token token = tokenList[i];
                if (token.type == TokenType.LeftBrace) depth++;
                if (token.type == TokenType.RightBrace) depth--;
                // Matches "int f" and also a pointer return such as "int *f", where the token
                // before the name starts with '*'; the checks i > 0 and i > 1 guard the look-back.
                if (depth == 0 && token.type == TokenType.Method && i > 0 &&
                    (tokenList[i - 1].type == TokenType.Type || (i > 1 && tokenList[i - 1].text.StartsWith("*") && tokenList[i - 2].type == TokenType.Type)))
                    functionList.Items.Add(token);
            }
        }

        // Puts the caret at a 1-based line and column, as results report them.
        public void SeekCodeLine(int line, int column)
        {
            string text = editor.Text;
            int index = 0;
            for (int l = 1; l < line && index < text.Length; index++)
            {
                if (text[index] == '\n')
                    l++;
            }
            // Adds column - 1 and clamps to the text length; it counts characters only, so a
            // column beyond the line's length carries on into the following lines.
            index = Math.Min(index + Math.Max(column - 1, 0), text.Length);
            // The form and editor are activated and focused before Select, so the caret lands in
            // the editor even when the call comes from another window.
            Activate();
            editor.Focus();
            editor.Select(index, 0);
            editor.ScrollToCaret();
            UpdatePositionLabel();
        }

        // Shows the simulated value of the global variable at the caret.
        public void UpdateVariableStatusLabel()
        {
            string text = "";
            Script script = design.script;
            string name = GetWordAtCaret();
            if (script != null && name.Length > 0)
            {
                // Only the script's global scope is searched, so a local name shows nothing.
                Variable variable = script.globalScope.GetVariableWithName(name, false);
                if (variable != null)
                {
                    // Char arrays are shown as quoted strings. Anything else is shown as a number
                    // read at the variable's address, with size 1 for schematic variables and the
                    // type size otherwise.
                    if (variable.isArray && variable.type == VariableType.Char)
                        text = string.Format("{0} = \"{1}\"", name, script.memory.GetString(null, variable.address));
                    else
                        text = string.Format("{0} = {1}", name, script.memory.GetValue(variable.address, variable.isSchematic ? 1 : variable.typeSize));
                }
            }
            // Assigned on every path, so a word that is not a global clears the previous value.
            variableLabel.Text = text;
        }

        // Compiling while the simulator runs would replace the running script.
        public void UpdateSimulatorButtonState()
        {
            compileButton.Enabled = !Simulator.active;
            simulatorLabel.Text = Simulator.active ? "Simulating" : "";
        }

        private string GetWordAtCaret()
        {
            string text = editor.Text;
            // SelectionStart is clamped to the text length, then the word is grown outward both
            // ways over word characters, so a caret inside "io.out" returns all of "io.out".
            int start = Math.Min(editor.SelectionStart, text.Length);
            int end = start;
            while (start > 0 && IsWordChar(text[start - 1]))
                start--;
            while (end < text.Length && IsWordChar(text[end]))
                end++;
            return text.Substring(start, end - start);
        }

        private static bool IsWordChar(char c)
        {
            // Dots count as word characters so that a dotted name is taken as one word.
            return char.IsLetterOrDigit(c) || c == '_' || c == '.';
        }

        private void UpdatePositionLabel()
        {
            string text = editor.Text;
            int index = Math.Min(editor.SelectionStart, text.Length);
            int line = 1, lineStart = 0;
            for (int i = 0; i < index; i++)
            {
                if (text[i] == '\n')
                {
                    line++;
                    lineStart = i + 1;
                }
            }
            positionLabel.Text = string.Format("Line {0}, Column {1}", line, index - lineStart + 1);
            // The variable label follows the caret, so it is refreshed on every position update.
            UpdateVariableStatusLabel();
        }

        private void editor_TextChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            // Each change writes the whole text to the design and clears compiled, so the design
            // holds the editor's text and reads as needing a compile.
            document = editor.Text;
            design.codeScript = document;
            design.compiled = false;
            design.DocumentChanged(false);
        }

        private void editor_CaretMoved(object sender, EventArgs e)
        {
            UpdatePositionLabel();
        }

        private void compileButton_Click(object sender, EventArgs e)
        {
            docForm.CompileCode();
        }

        private void functionList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The items are the Token objects themselves, so their line and column drive the jump.
            Token token = functionList.SelectedItem as Token;
            if (token != null)
                SeekCodeLine(token.line, token.column);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolStrip = new ToolStrip();
            this.compileButton = new ToolStripButton();
            this.functionLabel = new ToolStripLabel();
            this.functionList = new ToolStripComboBox();
            this.editor = new TextBox();
            this.statusStrip = new StatusStrip();
            this.positionLabel = new ToolStripStatusLabel();
            this.simulatorLabel = new ToolStripStatusLabel();
            this.variableLabel = new ToolStripStatusLabel();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.compileButton, this.functionLabel, this.functionList });
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.TabIndex = 1;
            // 
            // compileButton
            // 
            this.compileButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.compileButton.Name = "compileButton";
            this.compileButton.Text = "Compile";
            this.compileButton.Click += new EventHandler(this.compileButton_Click);
            // 
            // functionLabel
            // 
            this.functionLabel.Name = "functionLabel";
            this.functionLabel.Text = "Function:";
            // 
            // functionList
            // 
            this.functionList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.functionList.Name = "functionList";
            this.functionList.Size = new Size(200, 25);
            this.functionList.SelectedIndexChanged += new EventHandler(this.functionList_SelectedIndexChanged);
            // 
            // editor
            // 
            this.editor.AcceptsReturn = true;
            this.editor.AcceptsTab = true;
            this.editor.Dock = DockStyle.Fill;
            this.editor.Font = new Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.editor.HideSelection = false;
            this.editor.MaxLength = int.MaxValue;
            this.editor.Multiline = true;
            this.editor.Name = "editor";
            this.editor.ScrollBars = ScrollBars.Both;
            this.editor.TabIndex = 0;
            this.editor.WordWrap = false;
            this.editor.TextChanged += new EventHandler(this.editor_TextChanged);
            this.editor.KeyUp += new KeyEventHandler(this.editor_CaretMoved);
            this.editor.MouseUp += new MouseEventHandler(this.editor_CaretMoved);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.positionLabel, this.simulatorLabel, this.variableLabel });
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.TabIndex = 2;
            // 
            // positionLabel
            // 
            this.positionLabel.Name = "positionLabel";
            this.positionLabel.Size = new Size(130, 17);
            this.positionLabel.Text = "Line 1, Column 1";
            this.positionLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // simulatorLabel
            // 
            this.simulatorLabel.Name = "simulatorLabel";
            // 
            // variableLabel
            // 
            this.variableLabel.Name = "variableLabel";
            this.variableLabel.Spring = true;
            this.variableLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ScriptForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(760, 560);
            this.Controls.Add(this.editor);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Name = "ScriptForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Code Script";
            this.Load += new EventHandler(this.ScriptForm_Load);
            this.Shown += new EventHandler(this.ScriptForm_Shown);
            this.FormClosed += new FormClosedEventHandler(this.ScriptForm_FormClosed);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
