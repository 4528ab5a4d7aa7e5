namespace REX.DContentMapperLT.Resources.Dialogs {
    using System.Windows.Forms;
    
    
    internal partial class ControlMapper : REX.Common.REXExtensionControl {
        
        private System.ComponentModel.IContainer components;
        
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMapper));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.panelRegional = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.text_Filter = new System.Windows.Forms.TextBox();
            this.radio_unmapped = new System.Windows.Forms.RadioButton();
            this.radio_mapped = new System.Windows.Forms.RadioButton();
            this.radio_all = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Name = "dataGridView1";
            // 
            // panelRegional
            // 
            resources.ApplyResources(this.panelRegional, "panelRegional");
            this.panelRegional.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRegional.Name = "panelRegional";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.text_Filter);
            this.groupBox1.Controls.Add(this.radio_unmapped);
            this.groupBox1.Controls.Add(this.radio_mapped);
            this.groupBox1.Controls.Add(this.radio_all);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // text_Filter
            // 
            resources.ApplyResources(this.text_Filter, "text_Filter");
            this.text_Filter.Name = "text_Filter";
            // 
            // radio_unmapped
            // 
            resources.ApplyResources(this.radio_unmapped, "radio_unmapped");
            this.radio_unmapped.Name = "radio_unmapped";
            this.radio_unmapped.TabStop = true;
            this.radio_unmapped.UseVisualStyleBackColor = true;
            // 
            // radio_mapped
            // 
            resources.ApplyResources(this.radio_mapped, "radio_mapped");
            this.radio_mapped.Name = "radio_mapped";
            this.radio_mapped.TabStop = true;
            this.radio_mapped.UseVisualStyleBackColor = true;
            // 
            // radio_all
            // 
            resources.ApplyResources(this.radio_all, "radio_all");
            this.radio_all.Name = "radio_all";
            this.radio_all.TabStop = true;
            this.radio_all.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ControlMapper
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panelRegional);
            this.Controls.Add(this.dataGridView1);
            this.Name = "ControlMapper";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        private DataGridView dataGridView1;
        
        private Panel panelRegional;
        
        private GroupBox groupBox1;
        
        private RadioButton radio_unmapped;
        
        private RadioButton radio_mapped;
        
        private RadioButton radio_all;
        
        private TextBox text_Filter;
        
        private Label label1;
        
        private Label label2;
    }
}
