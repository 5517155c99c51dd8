using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;
using QuickWPFMonthCalendar.DB.Tables;

namespace QuickWPFMonthCalendar.DB
{
    /// <summary>
    /// Reads and writes the diary in MyDiary.db beside the executable. No method throws: each
    /// failure is added to _error, which the callers check after every call.
    /// </summary>
    public class Execute
    {
        public List<Error> _error = new List<Error>();
        string dbPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "MyDiary.db");

        #region "Diary"
        public DataSet Select_tblBody()
        {
            return Select("Select_tblBody", "SELECT Id, Body, DateFormat FROM tblBody", new List<Parameter>());
        }
        /// <summary>
        /// The rows whose DateFormat is the date's default text, as Create stores it.
        /// </summary>
        public DataSet Select_tblBody(DateTime date)
        {
            return Select("Select_tblBody", "SELECT Id, Body, DateFormat FROM tblBody WHERE DateFormat = @DateFormat",
                new List<Parameter> { new Parameter { ParameterName = "@DateFormat", ParameterValue = date.ToString() } });
        }
        public void Insert_tblBody(List<Diary> listDiary)
        {
            Run("Insert_tblBody", "INSERT INTO tblBody (Body, DateFormat) VALUES (@Body, @DateFormat)", listDiary.ConvertAll(DiaryParameters));
        }
        /// <summary>
        /// Create leaves Id empty, so the row is found by its DateFormat.
        /// </summary>
        public void Update_tblBody(List<Diary> listDiary)
        {
            Run("Update_tblBody", "UPDATE tblBody SET Body = @Body WHERE DateFormat = @DateFormat", listDiary.ConvertAll(DiaryParameters));
        }
        public void Delete_tblDiary(string id)
        {
            Run("Delete_tblDiary", "DELETE FROM tblBody WHERE Id = @Id",
                new List<List<Parameter>> { new List<Parameter> { new Parameter { ParameterName = "@Id", ParameterValue = id } } });
        }
        List<Parameter> DiaryParameters(Diary diary)
        {
            return new List<Parameter>
            {
                new Parameter { ParameterName = "@Body", ParameterValue = diary.Body },
                new Parameter { ParameterName = "@DateFormat", ParameterValue = diary.DateFormat }
            };
        }
        #endregion

        #region "Images"
        public DataSet Select_tblImages(int idDiary)
        {
            return Select("Select_tblImages", "SELECT Id, Id_diary, Path FROM tblImages WHERE Id_diary = @Id_diary",
                new List<Parameter> { new Parameter { ParameterName = "@Id_diary", ParameterValue = idDiary.ToString() } });
        }
        /// <summary>
        /// Create sends the pictures already stored for the entry again on each save, so a row
        /// with the same Id_diary and Path is not inserted twice.
        /// </summary>
        public void Insert_tblImages(List<Images> listImages)
        {
            Run("Insert_tblImages", "INSERT INTO tblImages (Id_diary, Path) SELECT @Id_diary, @Path " +
                "WHERE NOT EXISTS (SELECT 1 FROM tblImages WHERE Id_diary = @Id_diary AND Path = @Path)",
                listImages.ConvertAll(image => new List<Parameter>
                {
                    new Parameter { ParameterName = "@Id_diary", ParameterValue = image.Id_diary },
                    new Parameter { ParameterName = "@Path", ParameterValue = image.Path }
                }));
        }
        /// <summary>
        /// Removes every picture row of the entry whose Id is id.
        /// </summary>
        public void Delete_tblImage(string id)
        {
            Run("Delete_tblImage", "DELETE FROM tblImages WHERE Id_diary = @Id_diary",
                new List<List<Parameter>> { new List<Parameter> { new Parameter { ParameterName = "@Id_diary", ParameterValue = id } } });
        }
        #endregion

        #region "Settings"
        public DataSet Select_tblSettings()
        {
            return Select("Select_tblSettings", "SELECT Id, value FROM tblSettings", new List<Parameter>());
        }
        public void Update_tblSettings(Settings settings)
        {
            Run("Update_tblSettings", "UPDATE tblSettings SET value = @value WHERE Id = @Id",
                new List<List<Parameter>> { ColorParameters(settings.color) });
        }
        List<Parameter> ColorParameters(string color)
        {
            return new List<Parameter>
            {
                new Parameter { ParameterName = "@Id", ParameterValue = "COLOR" },
                new Parameter { ParameterName = "@value", ParameterValue = color }
            };
        }
        #endregion

        #region "Connection"
        /// <summary>
        /// Opens the database. A missing file is created with its tables and the COLOR row, since
        /// Index and Create hand that value to ColorConverter at start.
        /// </summary>
        SqliteConnection Open()
        {
            bool isNew = !File.Exists(dbPath);
            SqliteConnection conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbPath }.ToString());
            conn.Open();
            if (isNew)
            {
                Command(conn, "CREATE TABLE tblBody (Id INTEGER PRIMARY KEY AUTOINCREMENT, Body TEXT, DateFormat TEXT);" +
                    "CREATE TABLE tblImages (Id INTEGER PRIMARY KEY AUTOINCREMENT, Id_diary INTEGER, Path TEXT);" +
                    "CREATE TABLE tblSettings (Id TEXT PRIMARY KEY, value TEXT);" +
                    "INSERT INTO tblSettings (Id, value) VALUES (@Id, @value);", ColorParameters("Blue")).ExecuteNonQuery();
            }
            return conn;
        }
        SqliteCommand Command(SqliteConnection conn, string sql, List<Parameter> parameters)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            foreach (Parameter p in parameters)
                cmd.Parameters.AddWithValue(p.ParameterName, p.ParameterValue);
            return cmd;
        }
        DataSet Select(string proccess, string sql, List<Parameter> parameters)
        {
            DataSet ds = new DataSet();
            try
            {
                using (SqliteConnection conn = Open())
                using (SqliteDataReader reader = Command(conn, sql, parameters).ExecuteReader())
                {
                    DataTable dt = new DataTable();
                    dt.Load(reader);
                    ds.Tables.Add(dt);
                }
            }
            catch (Exception ex)
            {
                _error.Add(new Error { Messege = ex.Message, Proccess = proccess });
            }
            return ds;
        }
        /// <summary>
        /// Runs sql once for each parameter list.
        /// </summary>
        void Run(string proccess, string sql, List<List<Parameter>> rows)
        {
            try
            {
                using (SqliteConnection conn = Open())
                {
                    foreach (List<Parameter> parameters in rows)
                        Command(conn, sql, parameters).ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                _error.Add(new Error { Messege = ex.Message, Proccess = proccess });
            }
        }
        #endregion
    }
}
