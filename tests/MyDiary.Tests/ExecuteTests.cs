/*
 * Runs Execute end to end against the same MyDiary.db it opens, deleting that file before each
 * test so Open builds fresh tables and the COLOR row. SaveDay replays a save, and Rows and Paths
 * flatten the returned DataSets so tests can compare plain values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using QuickWPFMonthCalendar.DB;
using QuickWPFMonthCalendar.DB.Tables;
using Xunit;

namespace MyDiary.Tests
{
    /// <summary>
    /// Drives Execute as Create and Index do, on the real MyDiary.db beside the test assembly.
    /// The tests share that file, so they stay in this one class and run one after another.
    /// </summary>
    public class ExecuteTests
    {
        /// <summary>
        /// Execute builds its path from the same assembly's folder, so this is the file it opens.
        /// </summary>
        static readonly string dbPath = Path.Combine(Path.GetDirectoryName(typeof(Execute).Assembly.Location), "MyDiary.db");
        static readonly DateTime day = new DateTime(2024, 3, 5);

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test.
        /// </summary>
        public ExecuteTests()
        {
            // Releases pooled connections that may still hold the file open, so the delete that
            // follows can remove it.
            SqliteConnection.ClearAllPools();
            // With the file gone, the next Open creates the tables and the COLOR row from scratch.
            File.Delete(dbPath);
        }

        #region "Helpers"
        /// <summary>
        /// What Create.btnSave_Click does: the body by date, then the pictures under the row's Id.
        /// </summary>
        static string SaveDay(Execute exec, DateTime date, string body, bool isEdit, params string[] paths)
        {
            // date.ToString() is the same text that Select_tblBody(date) matches on.
            List<Diary> listDiary = new List<Diary> { new Diary { Body = body, DateFormat = date.ToString() } };
            if (isEdit)
                exec.Update_tblBody(listDiary);
            else
                exec.Insert_tblBody(listDiary);
            // Single fails on zero or two rows, so a missing or doubled body row stops the test
            // here.
            string id = Rows(exec.Select_tblBody(date)).Single()["Id"].ToString();
            exec.Insert_tblImages(paths.Select(p => new Images { Id_diary = id, Path = p }).ToList());
            // Execute reports failures only through _error, so each save checks it.
            Assert.Empty(exec._error);
            return id;
        }

        static List<DataRow> Rows(DataSet ds)
        {
            // A failed Select returns an empty DataSet, which gives an empty list here.
            return ds.Tables.Cast<DataTable>().SelectMany(t => t.Rows.Cast<DataRow>()).ToList();
        }

        static List<string> Paths(Execute exec, string id)
        {
            // Sorted, so comparisons don't depend on the order SQLite returns rows in.
            return Rows(exec.Select_tblImages(int.Parse(id))).Select(r => r["Path"].ToString()).OrderBy(p => p).ToList();
        }
        #endregion

        [Fact]
        public void NewDayWithTwoPicturesIsReadBackByDateAndInTheWholeList()
        {
            Execute exec = new Execute();
            SaveDay(exec, day.AddDays(1), "other day", false);
            string id = SaveDay(exec, day, "first entry", false, "Images\\2024-03-05\\a0.jpg", "Images\\2024-03-05\\b0.jpg");

            DataRow row = Rows(exec.Select_tblBody(day)).Single();
            Assert.Equal("first entry", row["Body"].ToString());
            Assert.Equal(day, DateTime.Parse(row["DateFormat"].ToString()));
            Assert.Equal(new[] { "Images\\2024-03-05\\a0.jpg", "Images\\2024-03-05\\b0.jpg" }, Paths(exec, id));
            List<DataRow> all = Rows(exec.Select_tblBody());
            Assert.Contains(all, r => r["Id"].ToString() == id && r["Body"].ToString() == "first entry");
            // Two rows: the other day and this one.
            Assert.Equal(2, all.Count);
        }

        [Fact]
        public void EditedDayChangesItsBodyAndDoesNotDoubleThePicturesSentAgain()
        {
            Execute exec = new Execute();
            string id = SaveDay(exec, day, "first entry", false, "Images\\2024-03-05\\a0.jpg", "Images\\2024-03-05\\b0.jpg");

            // The update finds the row by DateFormat, so the Id stays the same.
            string editedId = SaveDay(exec, day, "changed entry", true, "Images\\2024-03-05\\a0.jpg", "Images\\2024-03-05\\b0.jpg", "Images\\2024-03-05\\c0.jpg");

            Assert.Equal(id, editedId);
            Assert.Equal("changed entry", Rows(exec.Select_tblBody(day)).Single()["Body"].ToString());
            // a0 and b0 already exist and are skipped by NOT EXISTS; only c0 is added, so 2 + 1 =
            // 3.
            Assert.Equal(3, Paths(exec, id).Count);
        }

        [Fact]
        public void DeletedDayLosesItsRowAndPicturesAndLeavesOtherDays()
        {
            Execute exec = new Execute();
            string otherId = SaveDay(exec, day.AddDays(1), "other day", false, "Images\\2024-03-06\\a0.jpg");
            string id = SaveDay(exec, day, "first entry", false, "Images\\2024-03-05\\a0.jpg", "Images\\2024-03-05\\b0.jpg");

            // Delete_tblDiary removes only the body row, so the pictures need the second call.
            exec.Delete_tblDiary(id);
            exec.Delete_tblImage(id);

            Assert.Empty(exec._error);
            Assert.Empty(Rows(exec.Select_tblBody(day)));
            Assert.Empty(Paths(exec, id));
            Assert.Single(Rows(exec.Select_tblBody(day.AddDays(1))));
            Assert.Single(Paths(exec, otherId));
        }

        [Fact]
        public void FreshFileStartsWithAThemeColourAndASavedColourIsReadByANewExecute()
        {
            // A fresh Execute on the deleted file seeds COLOR with Blue when it opens.
            DataRow color = Rows(new Execute().Select_tblSettings()).Single();
            Assert.Equal("COLOR", color["Id"].ToString());
            Assert.Contains(color["value"].ToString(), new[] { "Gray", "Blue", "Pink", "Red", "Green", "Orange" });

            Execute exec = new Execute();
            exec.Update_tblSettings(new Settings { color = "Orange" });

            Assert.Empty(exec._error);
            // A new Execute reads from the file, which shows the value was written to disk.
            Assert.Equal("Orange", Rows(new Execute().Select_tblSettings()).Single()["value"].ToString());
        }

        [Fact]
        public void CallsOnAFileThatIsNotADatabaseFillErrorWithTheMethodNameAndDoNotThrow()
        {
            // The file exists, so Open skips table creation and each query fails on the file.
            File.WriteAllText(dbPath, "this is no database, only some text that is long enough to be read");
            Execute exec = new Execute();

            DataSet ds = exec.Select_tblBody();
            exec.Insert_tblBody(new List<Diary> { new Diary { Body = "x", DateFormat = day.ToString() } });

            Assert.Empty(Rows(ds));
            // One error for each call, in the order the calls were made, each tagged with its
            // method name.
            Assert.Equal(new[] { "Select_tblBody", "Insert_tblBody" }, exec._error.Select(e => e.Proccess));
            Assert.All(exec._error, e => Assert.False(string.IsNullOrEmpty(e.Messege)));
        }
    }
}
