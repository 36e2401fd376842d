/*
 * Stores the employment status list in the shared CacheObject under one fixed key, with no expiry,
 * using DateTimeOffset.MaxValue. Unlike the other caches it never loads data itself: Get returns
 * whatever AddOrRefresh stored last. Manager.Refresh does not clear it.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache
{
    using Microsoft.Practices.Unity;
    using PersonalFilesApi.BusinessModel;
    using PersonalFilesApi.Client.Interfaces;
    using PrilaDex.Common.Application;
    using PrilaDex.Payroll.PersonalFiles.Interfaces;

    public static class EmploymentStatusCache
    {
        private const string key = "PersonalFilesEmploymentStatusCache";

        public static void AddOrRefresh(List<EmploymentStatus> employmentStatus)
        {
            CacheObject.Add(employmentStatus, key, DateTimeOffset.MaxValue);
        }

        public static List<EmploymentStatus> Get()
        {
            return CacheObject.Get<List<EmploymentStatus>>(key);
        }

        public static void Clear()
        {
            CacheObject.Clear(key);
        }
    }
}
