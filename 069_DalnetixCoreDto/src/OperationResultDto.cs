/*
 * Result of an operation with a status, optional id, error messages and user actions, plus a
 * generic form that also carries data. The static OK, Fail and Create members build a fresh
 * instance on each call, so changing one result never affects another.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Core.Dto
{
    public class OperationResultDto
    {
        public enum OpResult
        {
            OK,
            Fail,
            Warning,
            NoAction,
        }

        public static OperationResultDto OK
        {
            get
            {
                // Result is OK because OK is the first, zero-valued member.
                return new OperationResultDto();
            }
        }

        public static OperationResultDto Fail
        {
            get
            {
                return new OperationResultDto()
                {
                    Result = OpResult.Fail,
                };
            }
        }

        public static OperationResultDto<R> CreateOK<R>()
            where R : class
        {
            return new OperationResultDto<R>();
        }

        public static OperationResultDto<R> CreateFail<R>()
            where R : class
        {
            return new OperationResultDto<R>()
            {
                Result = OpResult.Fail,
            };
        }

        public OperationResultDto()
        {
            this.ErrorMessages = new List<string>();
        }

        public virtual OpResult Result { get; set; }
        public virtual Guid? Id { get; set; }
        public virtual IList<string> ErrorMessages { get; set; }
        public virtual IList<UserAction> UserActions { get; set; }

        /// <summary>
        /// With no list passed, ErrorMessages becomes null, replacing the empty list the
        /// constructor made.
        /// </summary>
        public static OperationResultDto FailWithMessages(List<string> messages = null)
        {
            return new OperationResultDto()
            {
                Result = OpResult.Fail,
                ErrorMessages = messages
            };
        }


    }
    public class OperationResultDto<T> : OperationResultDto
        where T : class
    {
        public OperationResultDto() { }

        public OperationResultDto(string errormsg)
        {
            Result = OpResult.Fail;
            // The base constructor has already created the list this adds to.
            ErrorMessages.Add(errormsg);
        }
        /// <summary>
        /// Copies Id, Result and messages, but not UserActions.
        /// </summary>
        public OperationResultDto(OperationResultDto dto)
        {
            Id = dto.Id;
            Result = dto.Result;
            foreach (String s in dto.ErrorMessages)
            {
                this.ErrorMessages.Add(s);
            }
        }

        /// <summary>
        /// Takes Id from obj when it is an ObjectWithIdDto; Result stays OK.
        /// </summary>
        public OperationResultDto(T obj)
        {
            if (obj is ObjectWithIdDto)
                Id = (obj as ObjectWithIdDto).Id;
            Data = obj;
        }

        public virtual T Data { get; set; }

        public virtual OperationResultDto<T> SetData(T data)
        {
            this.Data = data;
            return this;
        }

        /// <summary>
        /// True only for Fail; Warning and NoAction do not count as failures.
        /// </summary>
        public bool IsFailed()
        {
            return Result == OpResult.Fail;
        }
    }
}
