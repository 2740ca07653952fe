using Reg_Tuner.Register.DbManager;
using System;

namespace Reg_Tuner.Register.Registration
{
    /// <summary>
    /// Thin layer over DBManager that forwards every request and, after the trial and key calls,
    /// copies the reply fields into its own R-suffixed fields. Each instance owns one DBManager, so
    /// those fields reflect only the latest call made through this worker.
    /// </summary>
    class registrationWorker
    {
        DBManager dbManager;
        public int trialDaysR = 0;
        public DateTime addOnR = DateTime.Now.Date;
        public DateTime expiryDateR = DateTime.Now.Date;
        public DateTime keyAcivationDateR = DateTime.Now.Date;
        public string keyTypeR = "";

        public registrationWorker()
        {
            dbManager = new DBManager();
        }

        public int activateTrial(string name, string email, string co, string mac, string ip, string os, string rm)
        {
            // The fields are copied even when the result is an error code; DBManager then still
            // holds its defaults or earlier values.
            int result=dbManager.activateTrial(name, email, co, mac, ip, os, rm);
            trialDaysR = dbManager.trialDays;
            addOnR = dbManager.addOn;
            return result;
        }

        public int validateKey(string key, string mac, string ip)
        {
            int result = dbManager.validateKey(key, mac, ip);
            expiryDateR = dbManager.expiryDate;
            keyAcivationDateR = dbManager.keyAcivationDate;
            keyTypeR= dbManager.keyType;
            return result;
        }

        public string getTollFreeNumberEmail()
        {
            return dbManager.getTollFreeNumberEmail();
        }

        public int getNewUpdates(double version, string mac, int software_id)
        {
            return dbManager.getNewUpdates(version, mac, software_id);
        }

        public void sendUpdateInfo(double version, string mac, int software_id)
        {
            dbManager.sendUpdateInfo(version, mac, software_id);
        }

    }
}
