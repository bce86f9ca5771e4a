/*
 * Keeps the day of the last recorded login and whether it followed the previous record by exactly
 * one day.
 */
using System;
using UnityEngine;

namespace DataVersion0
{
    [Serializable]
    public class LoginRecord
    {
        public DateTime RecordDate;
        public bool YesterdayHadLogin;

        public LoginRecord()
        {
            RecordDate = DateTime.Today;
            YesterdayHadLogin = false;
        }

        /// <summary>
        /// Returns false and changes nothing for a same-day login; otherwise it updates both fields
        /// and returns true.
        /// </summary>
        public bool CheckRecordNeedRefrsh(DateTime loginDate)
        {
            // 如果是今天登录的过了就false
            if (UtilsTools.IsSameDay(RecordDate, loginDate)) { return false; }
            // 如果有更新时间记录，就开始筛选时间差，4种情况；1.当前时间在记录时间之前，2.当前时间等于记录，3.记录比当前晚一天，4.记录比当前晚更多
            int dayDifferentNum = UtilsTools.CalculTimeSpanDay(RecordDate, loginDate);
            // Only a CalculTimeSpanDay result of exactly 1 sets the flag; any other gap clears it.
            if (dayDifferentNum == 1)
            {
                YesterdayHadLogin = true;
            }
            else
            {
                YesterdayHadLogin = false;
            }
            // 更新登录日期，并标记状态
            RecordDate = loginDate;
            return true;
        }
    }
}
