/*
 * Keeps a word-wrapping label exactly as tall as its text: each change of text, font or size
 * measures the text at the client width less padding and sets the height to fit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ResultsExplorer.Controls
{
    /// <summary>
    /// Label whose text wraps at the label's width; its height follows, so that all its lines show.
    /// </summary>
    public class ResizableLabel : Label
    {
        public ResizableLabel()
            : base()
        {
            // AutoSize is off so the label keeps its width and only FitHeight sets its height.
            this.AutoSize = false;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.FitHeight();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            this.FitHeight();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.FitHeight();
        }

        private void FitHeight()
        {
            // The width floor of 1 keeps the measure valid when padding exceeds the client width;
            // the unbounded height lets word breaks add lines.
            Size text = TextRenderer.MeasureText(this.Text, this.Font, new Size(Math.Max(1, this.ClientSize.Width - this.Padding.Horizontal), Int32.MaxValue), TextFormatFlags.WordBreak);
            // Adds the border, the height outside the client area; e.g. text 30 + padding 4 +
            // border 2 = 36.
            Int32 height = text.Height + this.Padding.Vertical + (this.Height - this.ClientSize.Height);
            // Setting Height raises OnResize, which calls FitHeight again; this check ends that
            // repeat.
            if (this.Height != height)
                this.Height = height;
        }
    }
}
