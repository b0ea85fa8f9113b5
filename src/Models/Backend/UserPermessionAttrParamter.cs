/*
 * Pairs a user id and a page id, both required integers, with one PermessionsEnum value.
 */
using ClientCMS.Common.Helpers.Enums;
using System;

namespace ClientCMS.Business.Models.Backend
{
    public class UserPermessionAttrParamter
    {
        public Int32 UserId { get; set; }
        public Int32 PageId { get; set; }
        public PermessionsEnum Permession { get; set; }
    }
}
