/*
 * Declares request/response command pairs for owner info, users info and friend list, plus the
 * serializable user record they carry. Each command class is its own message key through
 * BaseCommand, so a request is paired with its response by type, as CommandWaiter does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ACCESS.Command;
using UnityEngine;

namespace Social
{
    [Serializable]
    public class BaseSocialUser
    {
        /// <summary>
        /// Every field starts as an empty string, so an unfilled user prints and serializes without
        /// nulls.
        /// </summary>
        public string socialId = string.Empty;
        public string authKey = string.Empty;
        public string firstName = string.Empty;
        public string secondName = string.Empty;
        public string bdate = string.Empty;
        public string sex = string.Empty;
        public string photoUrl = string.Empty;

        public override string ToString()
        {
            return string.Format("SocialUser: socialId = {0}, authKey = {1}, firstName = {2}, secondName = {3}, bdate = {4}, sex = {5}, photoUrl = {6}",
                socialId, authKey, firstName, secondName, bdate, sex, photoUrl);
        }
    }

    /// <summary>
    /// Request owner informatio
    /// </summary>
    public class cmdReqGetOwnerInfo : BaseCommand<cmdReqGetOwnerInfo> { }
    public class cmdRespOwnerInfo : BaseCommand<cmdRespOwnerInfo>
    {
        public BaseSocialUser ownerInfo;
    }
    
    /// <summary>
    /// Request user information
    /// </summary>
    public class cmdReqGetUsersInfo : BaseCommand<cmdReqGetUsersInfo>
    {
        public List<string> usersIdList; // Id VK users
        /// <summary>
        /// The single-id form wraps that id in a one-element list.
        /// </summary>
        public cmdReqGetUsersInfo(string userId)
        {
            usersIdList = new List<string>();
            usersIdList.Add(userId);
        }
        /// <summary>
        /// ToList builds a new list, so later changes to the caller's collection do not reach this
        /// request.
        /// </summary>
        public cmdReqGetUsersInfo(IEnumerable<string> usersIdList)
        {
            this.usersIdList = usersIdList.ToList();
        }
    }
    public class cmdRespUsersInfo : BaseCommand<cmdRespUsersInfo>
    {
        /// <summary>
        /// Response lists start empty, so a response with no users carries an empty list rather
        /// than null.
        /// </summary>
        public List<BaseSocialUser> usersInfo = new List<BaseSocialUser>();
    }
    
    /// <summary>
    /// Request friend list
    /// </summary>
    public class cmdReqGetFrendList : BaseCommand<cmdReqGetFrendList> { }
    public class cmdRespFrendList : BaseCommand<cmdRespFrendList>
    {
        public List<BaseSocialUser> frendListUsers = new List<BaseSocialUser>();
    }

}
