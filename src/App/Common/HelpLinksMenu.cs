/*
 * Fills a drop-down menu from two parallel lists of 27 entries each, one of captions and one of
 * links. An entry equal to StringTable.Get(293) sits at indices 5, 11, 17 and 23 in both lists and
 * marks a separator. A click looks up the item's position in the drop-down and starts the link at
 * that same index. This only lines up if the drop-down was empty before BuildMenu and BuildMenu
 * runs once per instance, because a second call appends 27 more entries to each list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace App.Common
{
    internal class HelpLinksMenu
    {
        /// <summary>
        /// Kept so the click handler can find the clicked item's index among the drop-down items.
        /// </summary>
        private ToolStripMenuItem parentMenuItem = null;
        private List<string> captions = new List<string>();
        private List<string> links = new List<string>();

        public void BuildMenu(ToolStripMenuItem menuItem)
        {
            parentMenuItem = menuItem;
            captions.Add(StringTable.Get(58));
            captions.Add(StringTable.Get(105));
            captions.Add(StringTable.Get(158));
            captions.Add(StringTable.Get(207));
            captions.Add(StringTable.Get(258));
            captions.Add(StringTable.Get(293));
            captions.Add(StringTable.Get(296));
            captions.Add(StringTable.Get(345));
            captions.Add(StringTable.Get(392));
            captions.Add(StringTable.Get(439));
            captions.Add(StringTable.Get(486));
            captions.Add(StringTable.Get(293));
            captions.Add(StringTable.Get(533));
            captions.Add(StringTable.Get(584));
            captions.Add(StringTable.Get(619));
            captions.Add(StringTable.Get(668));
            captions.Add(StringTable.Get(717));
            captions.Add(StringTable.Get(293));
            captions.Add(StringTable.Get(766));
            captions.Add(StringTable.Get(815));
            captions.Add(StringTable.Get(852));
            captions.Add(StringTable.Get(893));
            captions.Add(StringTable.Get(914));
            captions.Add(StringTable.Get(293));
            captions.Add(StringTable.Get(959));
            captions.Add(StringTable.Get(988));
            captions.Add(StringTable.Get(1019));
            links.Add(StringTable.Get(1052));
            links.Add(StringTable.Get(1149));
            links.Add(StringTable.Get(1252));
            links.Add(StringTable.Get(1361));
            links.Add(StringTable.Get(1474));
            links.Add(StringTable.Get(293));
            links.Add(StringTable.Get(1569));
            links.Add(StringTable.Get(1676));
            links.Add(StringTable.Get(1781));
            links.Add(StringTable.Get(1886));
            links.Add(StringTable.Get(1991));
            links.Add(StringTable.Get(293));
            links.Add(StringTable.Get(2096));
            links.Add(StringTable.Get(2207));
            links.Add(StringTable.Get(2302));
            links.Add(StringTable.Get(2401));
            links.Add(StringTable.Get(2510));
            links.Add(StringTable.Get(293));
            links.Add(StringTable.Get(2619));
            links.Add(StringTable.Get(2728));
            links.Add(StringTable.Get(2827));
            links.Add(StringTable.Get(2930));
            links.Add(StringTable.Get(3015));
            links.Add(StringTable.Get(293));
            links.Add(StringTable.Get(3120));
            links.Add(StringTable.Get(3215));
            links.Add(StringTable.Get(3310));
            // Separators are added to DropDownItems too, so each menu item's index there equals
            // its index in captions and links.
            for (int i = 0; i < captions.Count; i++)
            {
                if (captions[i] != StringTable.Get(293))
                {
                    // The item text is a translated prefix, then StringTable.Get(3424), then the
                    // caption.
                    ToolStripMenuItem item = new ToolStripMenuItem(Localizer.Translate(StringTable.Get(3407)) + StringTable.Get(3424) + captions[i]);
                    menuItem.DropDownItems.Add(item);
                    item.Click += new EventHandler(OnItemClick);
                }
                else
                {
                    ToolStripSeparator separator = new ToolStripSeparator();
                    menuItem.DropDownItems.Add(separator);
                }
            }
        }

        private void OnItemClick(object sender, EventArgs e)
        {
            // IndexOf counts separators as well, which keeps the index aligned with the links
            // list.
            int index = parentMenuItem.DropDownItems.IndexOf((ToolStripMenuItem)sender);
            // Links equal to the separator marker are never started.
            if (links[index] != StringTable.Get(293))
                System.Diagnostics.Process.Start(links[index]);
        }
    }
}
