using System;

using System.Windows.Forms;

namespace TormeTo.Winamp2WMP.Callbacks
{
    /// <summary>
    /// Marshals control updates from worker threads onto the UI thread of the given form. Each
    /// public method either calls itself again through Form.Invoke or, once on the UI thread,
    /// touches the control directly.
    /// </summary>
    internal class clsCallbacks
    {
        #region "Label Text"

        /// <summary>
        /// The delegate signature must match LabelText exactly, because the method passes itself to
        /// Invoke with the same argument array.
        /// </summary>
        private delegate void LabelTextCallback(Form1 TheForm, Label TheLabel, string NewText);
        public void LabelText(Form1 TheForm, Label TheLabel, String NewText)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (TheLabel.InvokeRequired)
            {
                LabelTextCallback d = new LabelTextCallback(LabelText);
                // Invoke blocks until the UI thread has run the call, so the label holds the new
                // text by the time this method returns. The form is passed as the first argument
                // so the recursive call gets the same parameters.
                TheForm.Invoke(d, new object[] { TheForm, TheLabel, NewText });
            }
            else
            {
                TheLabel.Text = NewText;
            }
        }

        #endregion

        #region "ListBox Control"

        private delegate void ListBoxClearCallback(Form1 TheForm, ListBox _TheListbox);
        /// <summary>
        /// The control's own InvokeRequired decides the thread, but the call is marshalled through
        /// the form. The form and the control are expected to share the same UI thread.
        /// </summary>
        public void ListBoxClear(Form1 _TheForm, ListBox _TheListbox)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheListbox.InvokeRequired)
            {
                ListBoxClearCallback d = new ListBoxClearCallback(ListBoxClear);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheListbox });
            }
            else
            {
                _TheListbox.Items.Clear();
            }
        }

        private delegate void ListBoxAddItemCallback(Form1 TheForm, ListBox _TheListbox, string _Text);
        /// <summary>
        /// Items are appended in call order, and Invoke is synchronous, so items added one after
        /// another from a worker thread keep their order.
        /// </summary>
        public void ListBoxAddItem(Form1 _TheForm, ListBox _TheListbox, string _Text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheListbox.InvokeRequired)
            {
                ListBoxAddItemCallback d = new ListBoxAddItemCallback(ListBoxAddItem);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheListbox, _Text });
            }
            else
            {
                _TheListbox.Items.Add(_Text);
            }
        }

        #endregion
        #region "ComboBox Control"

        private delegate void ComboBoxClearCallback(Form1 TheForm, ComboBox _TheCombobox);
        public void ComboBoxClear(Form1 _TheForm, ComboBox _TheCombobox)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheCombobox.InvokeRequired)
            {
                ComboBoxClearCallback d = new ComboBoxClearCallback(ComboBoxClear);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheCombobox });
            } 
            else
            {
                _TheCombobox.Items.Clear();
            }
        }

        private delegate void ComboBoxAddItemCallback(Form1 TheForm, ComboBox _TheCombobox, string _Text);
        public void ComboBoxAddItem(Form1 _TheForm, ComboBox _TheCombobox, string _Text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheCombobox.InvokeRequired)
            {
                ComboBoxAddItemCallback d = new ComboBoxAddItemCallback(ComboBoxAddItem);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheCombobox, _Text });
            }
            else
            {
                _TheCombobox.Items.Add(_Text);
            }
        }

        private delegate void ComboBoxSelectIndexCallback(Form1 TheForm, ComboBox _TheCombobox, int _iIndex);
        /// <summary>
        /// Setting SelectedIndex fires the combo box's selection events on the UI thread, inside
        /// this call.
        /// </summary>
        public void ComboBoxSelectIndex(Form1 _TheForm, ComboBox _TheCombobox, int _iIndex)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheCombobox.InvokeRequired)
            {
                ComboBoxSelectIndexCallback d = new ComboBoxSelectIndexCallback(ComboBoxSelectIndex);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheCombobox, _iIndex });
            }
            else
            {
                _TheCombobox.SelectedIndex = _iIndex;
            }
        }

        //Combobox Selectedindex

        private delegate void ComboBox_GetSelectedIndexCallback(Form1 TheForm, ComboBox _TheCombobox);
        /// <summary>
        /// This field holds the result of ComboBox_GetSelectedIndex, because a delegate marshalled
        /// through Invoke here returns void. -99999 means no read has happened yet. -1 is the combo
        /// box's own value for no selection.
        /// </summary>
        public int iTempVal = -99999;
        /// <summary>
        /// The caller reads iTempVal after this returns. The field is shared by the whole instance,
        /// so two threads reading through one instance can overwrite each other's result.
        /// </summary>
        public void ComboBox_GetSelectedIndex(Form1 _TheForm, ComboBox _TheCombobox)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheCombobox.InvokeRequired)
            {
                ComboBox_GetSelectedIndexCallback d = new ComboBox_GetSelectedIndexCallback(ComboBox_GetSelectedIndex);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheCombobox });
            }
            else
            {
                iTempVal = _TheCombobox.SelectedIndex;
            }
        }

        //Combobox Selectedvalue

        private delegate void ComboBox_GetSelectedItemCallback(Form1 TheForm, ComboBox _TheCombobox);
        /// <summary>
        /// This field holds the result of ComboBox_GetSelectedItem, in the same way iTempVal does
        /// for the index. It stays empty until the first read.
        /// </summary>
        public string sTempVal = "";
        public void ComboBox_GetSelectedItem(Form1 _TheForm, ComboBox _TheCombobox)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheCombobox.InvokeRequired)
            {
                ComboBox_GetSelectedItemCallback d = new ComboBox_GetSelectedItemCallback(ComboBox_GetSelectedItem);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheCombobox });
            }
            else
            {
                // SelectedItem is null when nothing is selected, which gives an empty string.
                sTempVal = Convert.ToString(_TheCombobox.SelectedItem);
            }
        }

        #endregion
        #region "ProgressBar"

        private delegate void ProgressBarUpdateCallback(Form1 _TheForm, ProgressBar _TheProgressBar, int _iVal, int _iMax);
        /// <summary>
        /// _iVal is a command as well as an amount. -1 sets Maximum to _iMax and resets Value to 0.
        /// 0 only resets Value. Any other value is added to the current Value. _iMax is used only
        /// with -1.
        /// </summary>
        public void ProgressBarUpdate(Form1 _TheForm, ProgressBar _TheProgressBar, int _iVal, int _iMax)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheProgressBar.InvokeRequired)
            {
                ProgressBarUpdateCallback d = new ProgressBarUpdateCallback(ProgressBarUpdate);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheProgressBar, _iVal, _iMax });
            }
            else
            {
                // Maximum is set before Value, so the reset never has to fit 0 into the old range.
                if (_iVal == -1)
                {
                    //reset max setting value is max and zero
                    _TheProgressBar.Maximum = _iMax;
                    _TheProgressBar.Value = 0;
                }
                else if (_iVal == 0)
                {
                    _TheProgressBar.Value = 0;
                }
                else
                {
                    //increment bar
                    _TheProgressBar.Value += _iVal;
                }
            }
        }

        //Progress Bar Set Value

        private delegate void ProgressBar_SetValueCallback(Form1 _TheForm, ProgressBar _TheProgressBar, int _TheNewValue);
        /// <summary>
        /// Unlike ProgressBarUpdate, this sets an absolute value. Any exception, such as a value
        /// outside Minimum..Maximum, is swallowed and the bar keeps its old value.
        /// </summary>
        public void ProgressBar_SetValue(Form1 _TheForm, ProgressBar _TheProgressBar, int _TheNewValue)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheProgressBar.InvokeRequired)
            {
                ProgressBar_SetValueCallback d = new ProgressBar_SetValueCallback(ProgressBar_SetValue);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheProgressBar, _TheNewValue });
            }
            else
            {
                try
                {
                    _TheProgressBar.Value = _TheNewValue;
                }
                catch (Exception)
                {
                }
            }
        }


        //Progress Bar Set Style

        private delegate void ProgressBarStyleCallback(Form1 _TheForm, ProgressBar _TheProgressBar, ProgressBarStyle _TheStyle);
        /// <summary>
        /// The method shares its name with the ProgressBarStyle enum. The parameter type still
        /// resolves to the enum, and the delegate construction below still resolves to this method.
        /// </summary>
        public void ProgressBarStyle(Form1 _TheForm, ProgressBar _TheProgressBar, ProgressBarStyle _TheStyle)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheProgressBar.InvokeRequired)
            {
                ProgressBarStyleCallback d = new ProgressBarStyleCallback(ProgressBarStyle);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheProgressBar, _TheStyle });
            }
            else
            {
                _TheProgressBar.Style = _TheStyle;
            }
        }


        #endregion
        #region "CheckedList Box"

        private delegate void CheckedListBox_Items_AddCallback(Form1 _TheForm, CheckedListBox _TheCLB, string _Text, bool _Checked);
        /// <summary>
        /// The item is added together with its checked state in one call, so there is no window
        /// where it shows unchecked.
        /// </summary>
        public void CheckedListBox_Items_Add(Form1 _TheForm, CheckedListBox _TheCLB, string _Text, bool _Checked)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheCLB.InvokeRequired)
            {
                CheckedListBox_Items_AddCallback d = new CheckedListBox_Items_AddCallback(CheckedListBox_Items_Add);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheCLB, _Text, _Checked });
            }
            else
            {
                _TheCLB.Items.Add(_Text, _Checked);
            }
        }

        private delegate void CheckedListBox_SetItemCheckedCallback(Form1 _TheForm, CheckedListBox _TheCLB, int _iVal, bool _bVal);
        /// <summary>
        /// _iVal is an index into the items already present. An out-of-range index throws, and
        /// nothing here catches it.
        /// </summary>
        public void CheckedListBox_SetItemChecked(Form1 _TheForm, CheckedListBox _TheCLB, int _iVal, bool _bVal)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheCLB.InvokeRequired)
            {
                CheckedListBox_SetItemCheckedCallback d = new CheckedListBox_SetItemCheckedCallback(CheckedListBox_SetItemChecked);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheCLB, _iVal, _bVal });
            }
            else
            {
                _TheCLB.SetItemChecked(_iVal, _bVal);
            }
        }

        private delegate void CheckedListBox_Items_ClearCallback(Form1 _TheForm, CheckedListBox _TheCLB);
        public void CheckedListBox_Items_Clear(Form1 _TheForm, CheckedListBox _TheCLB)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheCLB.InvokeRequired)
            {
                CheckedListBox_Items_ClearCallback d = new CheckedListBox_Items_ClearCallback(CheckedListBox_Items_Clear);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheCLB });
            }
            else
            {
                _TheCLB.Items.Clear();
            }
        }


        #endregion
        #region "DataGridView"

        //DataGridView SetSource
        private delegate void DataGridView_SetSourceCallback(Form1 TheForm, DataGridView TheDataGridView, object TheSource);
        /// <summary>
        /// Assigning DataSource rebuilds the grid's columns and rows on the UI thread. A null
        /// source clears the grid. Exceptions raised by the binding are swallowed.
        /// </summary>
        public void DataGridView_SetSource(Form1 TheForm, DataGridView TheDataGridView, object TheSource)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (TheDataGridView.InvokeRequired)
            {
                DataGridView_SetSourceCallback d = new DataGridView_SetSourceCallback(DataGridView_SetSource);
                TheForm.Invoke(d, new object[] { TheForm, TheDataGridView, TheSource });
            }
            else
            {
                try
                {
                    TheDataGridView.DataSource = TheSource;
                }
                catch (Exception)
                {
                }
            }
        }

        // Add/Remove ButtonColumn
        private delegate void DataGridView_AddRemoveButtonColumnCallback(Form1 TheForm, DataGridView TheDataGridView, DataGridViewButtonColumn TheButtonColumn, enumAddRemove AddRemove);

        /// <summary>
        /// Selects the action of DataGridView_AddRemoveButtonColumn. Any value other than Add is
        /// treated as Remove.
        /// </summary>
        public enum enumAddRemove
        {
            Add = 0,
            Remove = 1
        }
        
        /// <summary>
        /// The same column instance must be passed to remove it as was used to add it. Errors such
        /// as adding a column twice, or one that belongs to another grid, are swallowed.
        /// </summary>
        public void DataGridView_AddRemoveButtonColumn(Form1 TheForm, DataGridView TheDataGridView, DataGridViewButtonColumn TheButtonColumn, enumAddRemove AddRemove)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (TheDataGridView.InvokeRequired)
            {
                DataGridView_AddRemoveButtonColumnCallback d = new DataGridView_AddRemoveButtonColumnCallback(DataGridView_AddRemoveButtonColumn);
                TheForm.Invoke(d, new object[] { TheForm, TheDataGridView, TheButtonColumn, AddRemove });
            }
            else
            {
                try
                {
                    if (AddRemove == enumAddRemove.Add)
                    {
                        TheDataGridView.Columns.Add(TheButtonColumn);
                    }
                    else
                    {
                        TheDataGridView.Columns.Remove(TheButtonColumn);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion
        #region "Timer"

        private delegate void EnableDisableTimerCallback(Form1 _TheForm, Timer _TheControl, bool _State);
        /// <summary>
        /// The timer is switched on the form's UI thread, whose message loop makes it tick. Any
        /// exception is swallowed.
        /// </summary>
        public void EnableDisableTimer(Form1 _TheForm, Timer _TheControl, bool _State)
        {
            if (_TheForm.InvokeRequired)
            {
                EnableDisableTimerCallback d = new EnableDisableTimerCallback(EnableDisableTimer);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheControl, _State });
            }
            else
            {
                try
                {
                    _TheControl.Enabled = _State;
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion
        #region "General Controls"


        private delegate void SetVisibleCallback(Form1 _TheForm, Control _TheControl, bool _Visible);
        /// <summary>
        /// Visibility is set on the UI thread. Exceptions are swallowed, so a failed change leaves
        /// the old state without any signal.
        /// </summary>
        public void SetVisible(Form1 _TheForm, Control _TheControl, bool _Visible)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheControl.InvokeRequired)
            {
                SetVisibleCallback d = new SetVisibleCallback(SetVisible);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheControl, _Visible });
            }
            else
            {
                try
                {
                    _TheControl.Visible = _Visible;
                }
                catch (Exception)
                {
                }
            }
        }

        private delegate void EnableDisableCallback(Form1 _TheForm, Control _TheControl, bool _State);
        public void EnableDisable(Form1 _TheForm, Control _TheControl, bool _State)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheControl.InvokeRequired)
            {
                EnableDisableCallback d = new EnableDisableCallback(EnableDisable);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheControl, _State });
            }
            else
            {
                try
                {
                    _TheControl.Enabled = _State;
                }
                catch (Exception)
                {
                }
            }
        }


        #endregion
        #region "Text"

        //Get Control Text:
        private delegate void GetControlTextCallback(Form1 TheForm, Control _TheControl);
        /// <summary>
        /// This field holds the result of GetControlText, since a delegate marshalled through
        /// Invoke here returns void. It is shared by the whole instance.
        /// </summary>
        public string cbControlText = string.Empty;
        /// <summary>
        /// The caller reads cbControlText after this returns. Invoke is synchronous, so the value
        /// is already stored at that point.
        /// </summary>
        public void GetControlText(Form1 _TheForm, Control _TheControl)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheControl.InvokeRequired)
            {
                GetControlTextCallback d = new GetControlTextCallback(GetControlText);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheControl });
            }
            else
            {
                cbControlText = _TheControl.Text;
            }
        }

        //Set Control Text:

        private delegate void SetControlTextCallback(Form1 _TheForm, Control _TheControl, string _newText);
        /// <summary>
        /// Any exception raised while setting the text is swallowed.
        /// </summary>
        public void SetControlText(Form1 _TheForm, Control _TheControl, string _newText)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (_TheControl.InvokeRequired)
            {
                SetControlTextCallback d = new SetControlTextCallback(SetControlText);
                _TheForm.Invoke(d, new object[] { _TheForm, _TheControl, _newText });
            }
            else
            {
                try
                {
                    _TheControl.Text = _newText;
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion
    }
}
