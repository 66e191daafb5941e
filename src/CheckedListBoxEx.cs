/*
 * Edits a flags-style enum value as a list of checkboxes, one per enum member name. Setting
 * EditValue fills the list from the value's enum type and stores the value as a long. A user check
 * in OnItemCheck sets or clears that member's bits, then UpdateListBox recomputes every box from
 * the combined value. The counter m_iProcess silences OnItemCheck while the code sets check states
 * itself, so recomputing cannot feed back into the value.
 */
using System;
using System.Windows.Forms;

namespace WELRONEX
{
    class CheckedListBoxEx : CheckedListBox
    {
        protected bool m_bChanged;
        protected long m_uEditValue;
        protected Type m_pType;
        /// <summary>
        /// Above zero while the control changes check states itself; OnItemCheck ignores checks
        /// then.
        /// </summary>
        private int m_iProcess;

        public CheckedListBoxEx(object value)
        {
            CheckOnClick = true;
            BorderStyle = BorderStyle.None;
            EditValue = value;
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            long uItemValue, uEditValue;

            // UpdateListBox calls SetItemCheckState, which raises ItemCheck again; the counter
            // makes those nested calls do nothing.
            if (m_iProcess <= 0)
            {
                m_iProcess++;
                try
                {
                    uItemValue = GetItemValue(ice.Index);
                    uEditValue = m_uEditValue;

                    // A zero-valued member means no flags: picking it clears the whole value and
                    // keeps its box checked, even if the user tried to uncheck it.
                    if (uItemValue == 0) { uEditValue = 0; ice.NewValue = CheckState.Checked; }
                    else if (ice.NewValue == CheckState.Checked) uEditValue |= uItemValue;
                    else uEditValue &= ~uItemValue;

                    if (m_uEditValue != uEditValue)
                    {
                        m_bChanged = true;
                        m_uEditValue = uEditValue;
                        UpdateListBox();
                    }
                }
                finally
                {
                    m_iProcess--;
                }
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape) m_bChanged = false;
            return base.ProcessDialogKey(keyData);
        }

        public long GetItemValue(int idx)
        {
            // Maps the item's text back to the enum member of that name and reads its value
            // through reflection, so the items must stay exactly the member names.
            return Convert.ToInt64(m_pType.GetField(Items[idx].ToString()).GetValue(null));
        }

        public void UpdateListBox()
        {
            int iCount;
            long uItemValue;
            long uEditValue;
            CheckState eState;

            m_iProcess++;
            iCount = Items.Count;
            if (iCount > 0)
            {
                do
                {
                    iCount--;
                    uItemValue = GetItemValue(iCount);
                    uEditValue = m_uEditValue & uItemValue;

                    // Example with A=1, B=2, AB=3 and value 1: A is Checked, B Unchecked, and AB
                    // Indeterminate since 1 & 3 = 1, not 3. A zero member never overlaps and is
                    // Checked only when the whole value is 0.
                    if (uEditValue != 0)
                        eState = (uEditValue == uItemValue) ? CheckState.Checked : CheckState.Indeterminate;
                    else
                        eState = (uItemValue == m_uEditValue) ? CheckState.Checked : CheckState.Unchecked;

                    SetItemCheckState(iCount, eState);
                } while (iCount > 0);
            }
            m_iProcess--;
        }

        public object EditValue
        {
            set
            {
                Items.Clear();
                // A null value only empties the list; the previous value and type stay in place.
                if (value != null) 
                {
                    Array oItems;
                    int i;

                    m_bChanged = false;
                    m_uEditValue = Convert.ToInt64(value);
                    m_pType = value.GetType();

                    // Adding items may raise ItemCheck; holding the counter at 1 keeps those
                    // checks from altering the value.
                    m_iProcess = 1;
                    BeginUpdate();
                    oItems = Enum.GetValues(m_pType);
                    i = 0;
                    if (0 < oItems.Length) 
                    {
                        do
                        {
                            Items.Add(oItems.GetValue(i).ToString());
                            i++;
                        } while ((i) < (oItems.Length));
                    }
                    EndUpdate();

                    m_iProcess = 0;

                    UpdateListBox();
                }
            }
            get 
            {
                return Enum.ToObject(m_pType, m_uEditValue);
            }
        }

        public bool IsChanged()
        {
            return m_bChanged;
        }
    }
}
