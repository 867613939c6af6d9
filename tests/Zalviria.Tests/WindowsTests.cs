/*
 * Runs ListViewEx and SplashApplicationContext in real WinForms windows. ClickableListView calls
 * the protected column-click handler to stand in for header clicks, and Texts joins one column
 * from top to bottom so sort order can be checked as a single string. The splash test uses the
 * splash form's Tag as its busy flag and compares timestamps to show the main form waited for it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalviria.Win.Core.AppContext;
using Zalviria.Win.Core.Controls;

/// <summary>
/// The controls and the splash context, in real windows (run under xvfb-run).
/// </summary>
public class WindowsTests
{
    [Fact]
    public void ListViewExSortsByTheClickedColumnAndTracksSelectionAndChecks()
    {
        using (var list = new ClickableListView() { View = View.Details, CheckBoxes = true })
        {
            list.Columns.Add("Name");
            list.Columns.Add("Size");
            list.Items.Add(new ListViewItem(new[] { "b", "1" }));
            list.Items.Add(new ListViewItem(new[] { "c", "3" }) { Checked = true });
            list.Items.Add(new ListViewItem(new[] { "a", "2" }) { Checked = true });
            list.Items.Add(new ListViewItem("d"));
            list.CreateControl();

            list.ClickColumn(0);
            Assert.Equal("abcd", Texts(list, 0));
            list.ClickColumn(0);
            Assert.Equal("dcba", Texts(list, 0));
            // Sorting by Size puts d first because it has no Size cell, then b (1), a (2) and c
            // (3).
            list.ClickColumn(1);
            Assert.Equal("dbac", Texts(list, 0));

            list.SelectedItem = list.Items[1];
            Assert.Same(list.Items[1], list.SelectedItem);
            list.SelectedItem = null;
            Assert.Null(list.SelectedItem);

            // The checked items stay checked after three re-sorts.
            Assert.Equal(new[] { "a", "c" }, list.CheckedItems.Select(t => t.Text).OrderBy(t => t));
        }
    }

    [Fact]
    public void SplashClosesWhenNotBusyAndHandsTheLoopToTheMainForm()
    {
        // A non-null Tag marks the splash as busy, and the timer below clears it.
        var splash = new Form() { Text = "Splash", Tag = "Busy" };
        var main = new Form();
        DateTime ready = DateTime.MaxValue, shown = DateTime.MinValue;

        var busy = new Timer() { Interval = 1500 };
        // The timer stops after one tick, so Tag is cleared once, 1.5 seconds after the splash
        // appears, and ready records when that happened.
        busy.Tick += (sender, e) => { busy.Stop(); ready = DateTime.Now; splash.Tag = null; };
        splash.Shown += (sender, e) => busy.Start();
        // Closing the main form as soon as it shows ends Application.Run and lets the assertions
        // run.
        main.Shown += (sender, e) => { shown = DateTime.Now; main.Close(); };

        Application.Run(new SplashApplicationContext(main, splash, 1));

        Assert.True(splash.IsDisposed);
        // If shown is not earlier than ready, the context did not hand over to the main form until
        // the splash stopped being busy.
        Assert.True(shown >= ready, "the main form was shown while the splash was busy");
    }

    private static string Texts(ListView list, int column)
    {
        return string.Concat(list.Items.Cast<ListViewItem>().Select(t => t.SubItems[column].Text));
    }

    private class ClickableListView : ListViewEx
    {
        public void ClickColumn(int column)
        {
            OnColumnClick(new ColumnClickEventArgs(column));
        }
    }
}
