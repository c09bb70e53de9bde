/*
 * Keeps a most-recent-first list of strings, capped at MaxCount, with case-insensitive duplicates
 * removed, and mirrors it into a ComboBox and into numbered registry values. AddItem puts an entry
 * at the front, and InitComboBox rebuilds the box, showing the default entry when the list is
 * empty. ToRegistry and FromRegistry use keys made of a tag plus an index, such as tag0 and tag1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CANcreate {
    class RecentlyUsed {
        List<string> recentList = new List<string>();
        public int MaxCount = 10;
        string defaultEntry;

        public RecentlyUsed(string defaultEntry) {
            this.defaultEntry = defaultEntry;
        }

        public void InitComboBox(ComboBox comboBox) {
            comboBox.Items.Clear();
            if (recentList.Count == 0) {
                comboBox.Items.Add(defaultEntry);
                comboBox.SelectedIndex = 0;
                return;
            }

            for (int i = 0; i < recentList.Count; i++) {
                comboBox.Items.Add(recentList[i]);
            }
            comboBox.SelectedIndex = 0;
        }

        public void AddItem(string text) {
            for (int i = 0; i < recentList.Count; i++) {
                if (recentList[i].Equals(text, StringComparison.InvariantCultureIgnoreCase)) {
                    recentList.RemoveAt(i);
                    // Steps back so the entry that shifts into the removed slot is also checked.
                    i--;
                }
            }
            // With MaxCount 10 and ten entries, the last (oldest) one is dropped, so the count
            // stays at 10 after the insert.
            if (recentList.Count >= MaxCount) {
                recentList.RemoveAt(recentList.Count - 1);
            }
            recentList.Insert(0, text);
        }

        public void AddItem(ComboBox comboBox) {
            AddItem(comboBox.Text);
            InitComboBox(comboBox);
        }

        public void ToRegistry(string tag) {
            for (int i = 0; i < recentList.Count; i++) {
                Settings.WriteRegistryString(String.Format("{0}{1}", tag, i), recentList[i]);
            }
            // Blanks the leftover slots so that entries from a longer earlier list are not read
            // back.
            for (int i = recentList.Count; i < MaxCount; i++) {
                Settings.WriteRegistryString(String.Format("{0}{1}", tag, i), "");
            }
        }

        public void FromRegistry(string tag) {
            recentList.Clear();
            string item;
            for (int i = 0; i < MaxCount; i++) {
                item = Settings.ReadRegistryString(String.Format("{0}{1}", tag, i), null);
                // A missing value ends the read, while blank slots written by ToRegistry are
                // skipped.
                if (item == null) return;
                if (item.Length == 0) continue;
                recentList.Add(item);
            }
        }

        public bool DeleteSelected(ComboBox comboBox) {
            if (!comboBox.DroppedDown) return false;
            int selected = comboBox.SelectedIndex;
            if (selected < 0) return false;
            // When the list is empty, the box shows only the default entry at index 0, so this
            // returns false for it.
            if (selected >= recentList.Count) return false;
            recentList.RemoveAt(selected);
            comboBox.DroppedDown = false;
            InitComboBox(comboBox);
            return true;
        }


    }
}
