/*
 * Version-zero save contents holding the first and latest login times and a login record;
 * InitDataContent fills them on creation with the current local time and a new record.
 */
using System;
using UnityEngine;

namespace DataVersion0
{
    [Serializable]
    public class SaveDataContent : BaseSaveDataContent
    {
        /// <summary>
        /// 初始登录时间
        /// </summary>
        public DateTime FirstLoginTime;

        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime LoginTime;

        /// <summary>
        /// 登录记录
        /// </summary>
        public LoginRecord LoginRecord;

        public override void InitDataContent()
        {
            InitOwnData();
        }

        private void InitOwnData()
        {
            FirstLoginTime = DateTime.Now;
            // A separate clock read, so it can differ slightly from FirstLoginTime.
            LoginTime = DateTime.Now;
            LoginRecord = new LoginRecord();
            Debug.Log("初始化V_0");
        }
    }
}
