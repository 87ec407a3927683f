/*
 * Keeps received notifications on the device in a SQLite table of NotificationDataModel rows,
 * reached through one async connection opened in the constructor. The constructor waits until the
 * table exists, and every later query relies on that. Reads, inserts and key-based deletes return
 * the connection's tasks directly. Marking a notification read and deleting all of the user's
 * notifications first load every row through App.Database, then write through this connection.
 * Per-user queries compare the UserIDs text with the id in CommonUtils.UserDetails, so that must
 * be set first. Caught errors are logged and become a null task or 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Braveno.AppLog;
using Braveno.Models;
using SQLite;

namespace Braveno.Utility
{
    public class NotificationDatabase
    {
        readonly SQLiteAsyncConnection database;

        public NotificationDatabase(string dbPath)
        {
            try
            {
                database = new SQLiteAsyncConnection(dbPath);
                // Blocks until the table is created or confirmed; existing rows are kept.
                database.CreateTableAsync<NotificationDataModel>().Wait();
            }
            catch(Exception ex)
            {
                LogManager.Savelog(nameof(NotificationDatabase), ex);
            }
        }
        /// <summary>
        /// Returns every stored row, whatever its user or read state.
        /// </summary>
        public Task<List<NotificationDataModel>> GetNotificationAsync()
        {
            try
            {
                return database.Table<NotificationDataModel>().ToListAsync();
            }
            catch(Exception ex)
            {
                LogManager.Savelog(nameof(GetNotificationAsync), ex);
                return null;
            }
        }

        /// <summary>
        /// Matches on NotificationId, not on the ID field that UpdateNotificationAsync uses; yields
        /// null when nothing matches.
        /// </summary>
        public Task<NotificationDataModel> GetNotificationAsync(int id)
        {
            try
            {
                return database.Table<NotificationDataModel>().Where(i => i.NotificationId == id).FirstOrDefaultAsync();
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetNotificationAsync), ex);
                return null;
            }
        }

        /// <summary>
        /// The task's result is the inserted row count from the connection.
        /// </summary>
        public Task<int> SaveNotificationAsync(NotificationDataModel notificationDataModel)
        {
            try
            {
                return database.InsertAsync(notificationDataModel);
            }
            catch(Exception ex)
            {
                LogManager.Savelog(nameof(SaveNotificationAsync), ex);
                return null;
            }
        }

        /// <summary>
        /// Finds the row by its ID field among all loaded rows, sets IsRead and writes it back,
        /// returning the updated row count.
        /// </summary>
        public async Task<int> UpdateNotificationAsync(int id)
        {
            try
            {
                var notification = (await App.Database.GetNotificationAsync().ConfigureAwait(true)).Where(m => m.ID == id).FirstOrDefault();
                if (notification != null)
                {
                    notification.IsRead = true;
                }
                return await database.UpdateAsync(notification).ConfigureAwait(true);
            }
            catch(Exception ex)
            {
                LogManager.Savelog(nameof(UpdateNotificationAsync), ex);
                return 0;
            }
        }

        public Task<int> DeleteNotificationAsync(int id)
        {
            try
            {
                // Deletes the row whose primary key equals id.
                return database.DeleteAsync<NotificationDataModel>(id);
            }
            catch(Exception ex)
            {
                LogManager.Savelog(nameof(DeleteNotificationAsync), ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the unread rows themselves rather than a number; callers count them. A row
        /// qualifies when its UserIDs text contains the current user's id.
        /// </summary>
        public Task<List<NotificationDataModel>> GetUnreadNotificationCount()
        {
            try
            {
                string stringIdValue = CommonUtils.UserDetails.UserId.ToString();
                return database.Table<NotificationDataModel>().Where(x => x.IsRead == false && x.UserIDs.Contains(stringIdValue)).ToListAsync();
            }
            catch(Exception ex)
            {
                LogManager.Savelog(nameof(GetUnreadNotificationCount), ex);
                return null;
            }
        }

        /// <summary>
        /// Counts all rows, read or unread, for any user.
        /// </summary>
        public async Task<int> GetNotificationCount()
        {
            try
            {
                return await database.Table<NotificationDataModel>().CountAsync();
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetUnreadNotificationCount), ex);
                return 0;
            }
        }

        /// <summary>
        /// Deletes only rows whose UserIDs hold the current user's id as a whole id, one row at a
        /// time, then returns 1. For example, UserIDs "5,12" is split on the comma into "5" and
        /// "12", so user 12 matches and user 1 does not.
        /// </summary>
        public async Task<int> DeleteAllNotificationAsync()
        {
            try
            {
                var notification = await App.Database.GetNotificationAsync().ConfigureAwait(true);
                string userId = CommonUtils.UserDetails.UserId.ToString();
                var notifications = notification.Where(m => CommonUtils.IsUserInIds(m.UserIDs, userId)).ToList();
                if (notifications != null)
                {
                    foreach (var item in notifications)
                    {
                        await database.DeleteAsync(item).ConfigureAwait(true);
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(DeleteNotificationAsync), ex);
                return 0;
            }
        }
    }
}
