/*
 * Pairs an optional page id and an optional role id with one PermessionsEnum value; either id may
 * be null.
 */
using ClientCMS.Common.Helpers.Enums;
using System;

namespace ClientCMS.Business.Models.Backend
{
    public class RolePsermessionAttrParamters
    {
        public Int32? PageIdPar { get; set; }
        public Int32? RoleId { get; set; }
        public PermessionsEnum Permession { get; set; }
    }
}
