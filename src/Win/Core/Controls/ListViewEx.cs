/*
 * A ListView with full-row selection, sorting by column click, and an option to ignore clicks
 * outside the items. The constructor installs a ListViewItemComparer as the sorter, and
 * OnColumnClick sets its column and order before calling Sort. WndProc hit-tests click messages
 * and drops those that miss the items, so the base control never sees clicks on empty space.
 * SelectedItem and CheckedItems wrap the base collections for single-item and list access.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace Zalviria.Win.Core.Controls
{
    public class ListViewEx : ListView
    {
        #region Fields (2) 

        private ListViewItemComparer lvItemComparer;

        private bool ignoreBlankAreaClicks = false;

        #endregion Fields 

        #region Constructors (1) 

        public ListViewEx()
        {
            this.lvItemComparer = new ListViewItemComparer();
            // With the comparer installed as ListViewItemSorter, every Sort call uses its
            // SortColumn and SortOrder.
            this.ListViewItemSorter = this.lvItemComparer;

            this.FullRowSelect = true;
            this.HideSelection = false;
            // Enabled by default, although the field starts out false.
            this.IgnoreBlankAreaClicks = true;
        }

        #endregion Constructors 

        #region Protected Methods (3) 

        protected override void Dispose(bool disposing)
        {
            if (this.lvItemComparer != null)
            {
                this.lvItemComparer = null;
            }

            base.Dispose(disposing);
        }

        protected override void WndProc(ref Message msg)
        {
            // With no items in the list, every message passes through unchanged.
            if (this.IgnoreBlankAreaClicks && this.Items.Count > 0)
            {
                // Messages numbered 513 through 521 are treated as clicks whose LParam packs the
                // point.
                if ((msg.Msg >= 513) && msg.Msg <= 521)
                {
                    // The low 16 bits give x and the bits above give y, e.g. LParam 0x00320014
                    // yields x 20 and y 50.
                    int x = (unchecked((int)msg.LParam.ToInt64()) & 0xffff);
                    int y = (unchecked((int)msg.LParam.ToInt64()) >> 16);
                    Point hitTestPoint = new Point(x, y);
                    ListViewHitTestLocations hitTest = ListViewHitTestLocations.None;
                    // A hit test that throws counts as None, so the message is dropped.
                    try
                    {
                        ListViewHitTestInfo hitTestInfo = this.HitTest(hitTestPoint);

                        if (hitTestInfo != null)
                            hitTest = hitTestInfo.Location;
                    }
                    catch
                    {
                        hitTest = ListViewHitTestLocations.None;
                    };

                    switch (hitTest)
                    {
                        // A miss, or a point outside the client area, swallows the message; a
                        // point on any part of an item lets it reach base.WndProc.
                        case ListViewHitTestLocations.None:
                        case ListViewHitTestLocations.BelowClientArea:
                        case ListViewHitTestLocations.RightOfClientArea:
                        case ListViewHitTestLocations.LeftOfClientArea:
                        case ListViewHitTestLocations.AboveClientArea:
                            /* handled... */
                            return;
                    }
                }
            }

            base.WndProc(ref msg);
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            // Clicking the current column flips the order, while a new column starts ascending,
            // e.g. two clicks on column 2 give ascending and then descending.
            if (e.Column == lvItemComparer.SortColumn)
            {
                if (lvItemComparer.SortOrder == SortOrder.Ascending)
                {
                    lvItemComparer.SortOrder = SortOrder.Descending;
                }
                else
                {
                    lvItemComparer.SortOrder = SortOrder.Ascending;
                }
            }
            else
            {
                lvItemComparer.SortColumn = e.Column;
                lvItemComparer.SortOrder = SortOrder.Ascending;
            }

            this.Sort();
            base.OnColumnClick(e);
        }

        #endregion Protected Methods 

        #region Properties (3) 

        /// <summary>
        /// Returns the first selected item, or null when nothing is selected.
        /// </summary>
        public ListViewItem SelectedItem
        {
            get
            {                
                if (base.SelectedItems.Count <= 0)
                {
                    return null;
                }

                return base.SelectedItems[0];
            }
            set
            {                                
                // Setting null clears the whole selection.
                if (value == null)
                {
                    if (base.SelectedItems.Count > 0)
                    {
                        base.SelectedItems.Clear();
                    }
                    return;
                }
                
                // An item that is not in this list is ignored; items that are already selected
                // stay selected.
                int idx = this.Items.IndexOf(value);
                if (idx >= 0)
                {
                    this.Items[idx].Selected = true;
                }
            }
        }

        public IList<ListViewItem> CheckedItems
        {
            get
            {
                // Returns a new list copied at the time of the call, so later checks do not change
                // it.
                return base.CheckedItems.Cast<ListViewItem>().ToList();
            }
        }

        public bool IgnoreBlankAreaClicks
        {
            get
            {
                return this.ignoreBlankAreaClicks;
            }
            set
            {
                this.ignoreBlankAreaClicks = value;
            }
        }

        #endregion Properties 
    }
}
