using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using SQLite;

namespace SolvoVia.SqlLiteDB
{
    /// <summary>
    /// The app's local SQLite database (Rallato.db3 in the app data folder): the config table that
    /// fills Config, and the loan card settings.
    /// </summary>
    public static class RallatoDatabase
    {
        /// <summary>
        /// When set, the web service address to use (e.g. http://127.0.0.1:5080); it overrides the
        /// saved WbsUrl, PaymetURl and VirtualCounterUrl on every SetConfigFromDB.
        /// </summary>
        public const string WbsUrlVariable = "SOLVOVIA_WBS_URL";
        private const string DefaultWbsUrl = "http://127.0.0.1:5080";

        public static string DBPath
        {
            get { return Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Rallato.db3"); }
        }

        private static string EnvWbsUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable(WbsUrlVariable);
                return string.IsNullOrWhiteSpace(url) ? null : url.Trim().TrimEnd('/');
            }
        }

        /// <summary>
        /// Default of every Config member that comes from the database, written once: a key
        /// already in the table keeps its saved value.
        /// </summary>
        private static Dictionary<string, string> DefaultConfig()
        {
            string wbsUrl = EnvWbsUrl ?? DefaultWbsUrl;
            return new Dictionary<string, string>
            {
                { "WbsUrl", wbsUrl },
                { "WbsUsername", "SolvoViaMobile" },
                { "WbsPassword", "Wbs#Galridex2024" },
                { "PaymetURl", wbsUrl },
                { "VirtualCounterUrl", wbsUrl + "/VirtualCounter" },
                { "SessionTimeOut", "300000" },
                { "LogoutTimer", "300000" },
                { "WelcomeMassageTime", "5" },
                { "BankCode", "099" },
                { "CompanyName", "صندوق گالریدکس" },
                { "DeactiveCardMessage", "پس از غیر فعال سازی، کارت تا فعال سازی دوباره در شعبه قابل استفاده نمی باشد" },
                { "RegisterationMessage", "شماره موبایل و کد ملی ثبت شده در صندوق را وارد نمایید" },
                { "WelcomeMassage", "به همراه بانک صندوق گالریدکس خوش آمدید" },
                { "Mobile_PishKhanUrl_Text", "پیشخوان مجازی" },
                { "EnableRegisterationMessage", "True" },
                { "EbanleWelcomeMassage", "True" },
                { "EbanleCardMenu", "True" },
                { "EnableVirtualCounter", "True" },
                { "MinShabaTransfer", "10000" },
                { "MinimumTimeTransferSabtShenase", "10000" },
            };
        }

        /// <summary>
        /// Creates the database and its tables if missing and writes the defaults that are not
        /// there yet.
        /// </summary>
        public static void InitDB()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(DBPath));
            using (SQLiteConnection db = new SQLiteConnection(DBPath))
            {
                db.CreateTable<tbl_Config>();
                db.CreateTable<tbl_CardView_VamSetting>();

                foreach (var item in DefaultConfig())
                {
                    if (db.Find<tbl_Config>(item.Key) == null)
                    {
                        db.Insert(new tbl_Config { Key = item.Key, Value = item.Value });
                    }
                }

                if (db.Table<tbl_CardView_VamSetting>().Count() == 0)
                {
                    db.InsertAll(new[]
                    {
                        new tbl_CardView_VamSetting { VamType = 1, Title = "CardColor", Value = "#4089DA" },
                        new tbl_CardView_VamSetting { VamType = 2, Title = "CardColor", Value = "#7644AD" },
                        new tbl_CardView_VamSetting { VamType = 3, Title = "CardColor", Value = "#FF844A" },
                        new tbl_CardView_VamSetting { VamType = 4, Title = "CardColor", Value = "#D54381" },
                        new tbl_CardView_VamSetting { VamType = 5, Title = "CardColor", Value = "#00A693" },
                    });
                }
            }
        }

        /// <summary>
        /// Copies each config row into the Config member of the same name (rows without a member
        /// are skipped), then applies SOLVOVIA_WBS_URL when it is set.
        /// </summary>
        public static void SetConfigFromDB()
        {
            using (SQLiteConnection db = new SQLiteConnection(DBPath))
            {
                foreach (tbl_Config row in db.Table<tbl_Config>())
                {
                    PropertyInfo property = typeof(Config).GetProperty(row.Key, BindingFlags.Public | BindingFlags.Static);
                    if (property != null && property.CanWrite)
                    {
                        property.SetValue(null, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(row.Value));
                    }
                }
            }

            string wbsUrl = EnvWbsUrl;
            if (wbsUrl != null)
            {
                Config.WbsUrl = wbsUrl;
                Config.PaymetURl = wbsUrl;
                Config.VirtualCounterUrl = wbsUrl + "/VirtualCounter";
            }
        }

        public static List<tbl_CardView_VamSetting> Get_tbl_CardView_VamSetting()
        {
            using (SQLiteConnection db = new SQLiteConnection(DBPath))
            {
                return db.Table<tbl_CardView_VamSetting>().ToList();
            }
        }
    }
}
