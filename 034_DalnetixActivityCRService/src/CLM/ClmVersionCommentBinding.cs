/*
 * Connects the generic comment engine to CLM contracts. It stores each root comment's contract,
 * version, slide and position anchor, lists bound roots, resolves the contract owner used for
 * permission evaluation and reports sealing per contract. ClmCommentService calls Bind after
 * creating a thread and uses ResolveOwner and AuditSection for its checks and audits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Core.Dao;

namespace Dalnetix.ActivityCR.Service.CLM
{
    /// <summary>
    /// CLM (verze) vazba generickeho enginu komentaru; vlastnikem je kontrakt.OWNER.
    /// </summary>
    public class ClmVersionCommentBinding : ICommentBinding<ClmCommentAnchor>
    {
        /// <summary>Role CLM komentaru.</summary>
        public const string RoleView = "InceptionCrm.Contracts.MlrViewComments";

        public const string RoleComment = "InceptionCrm.Contracts.MlrCommentComments";
        public const string RoleResolve = "InceptionCrm.Contracts.MlrResolveComments";
        public const string RoleDispose = "InceptionCrm.Contracts.MlrDisposeComments";
        public const string RoleEditAny = "InceptionCrm.Contracts.MlrEditAnyComments";
        public const string RoleDeleteAny = "InceptionCrm.Contracts.MlrDeleteAnyComments";

        /// <summary>
        /// Names are passed to CommentRoles in this fixed order; reordering changes which role
        /// fills each constructor slot.
        /// </summary>
        public static readonly CommentRoles Roles = new CommentRoles(
            RoleView, RoleComment, RoleResolve, RoleDispose, RoleEditAny, RoleDeleteAny);

        public string Key { get { return "CLM"; } }

        public string AuditSection { get { return "CLM_MLR"; } }

        public IClmCommentDao ClmCommentDao { get; set; }
        public ICommentService CommentService { get; set; }

        /// <summary>Jen na resolve vlastnika (kontrakt.OWNER).</summary>
        public IContractDao ContractDao { get; set; }

        /// <summary>
        /// Returns null when the contract or its owner is missing.
        /// </summary>
        public Guid? ResolveOwner(Guid contractId)
        {
            var contract = ContractDao.GetDetail(contractId);
            return contract?.Owner?.Id;
        }

        /// <summary>
        /// One row per call, keyed by the root comment id; replies are not bound.
        /// </summary>
        public void Bind(Guid rootCommentId, ClmCommentAnchor anchor)
        {
            ClmCommentDao.Save(new ClmComment
            {
                CommentId = rootCommentId,
                ContractId = anchor.ContractId,
                VersionId = anchor.VersionId,
                SlideId = anchor.SlideId,
                PosX = anchor.PosX,
                PosY = anchor.PosY,
                PosW = anchor.PosW,
                PosH = anchor.PosH,
            });
        }

        public IList<Guid> ListRoots(ClmCommentAnchor anchor)
        {
            return ClmCommentDao.ListRootIds(anchor.ContractId, anchor.VersionId, anchor.SlideId);
        }

        /// <summary>Zapeceni je kontraktove (spolecne verzim); staci kontext prvniho komentare.</summary>
        public bool IsSealed(ClmCommentAnchor anchor)
        {
            // Looks only at the contract's first root, whatever the anchor's version or slide.
            // With no roots, FirstOrDefault gives Guid.Empty and the result is false, so a
            // contract without comments is never sealed.
            var firstRoot = ClmCommentDao.ListRootIds(anchor.ContractId, null, null).FirstOrDefault();
            return firstRoot != Guid.Empty && CommentService.IsSealed(firstRoot);
        }
    }
}
