/*
 * Request entity carrying a project name, a user, location details, a filter and sequences of
 * unique field names and values. Validate checks only ProjectName and the two sequences, appending
 * one message per failure. For example, an empty ProjectName and null names give IsOk false with
 * two newline-prefixed messages.
 */
using Entities.Common;
using Entities.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace Entities.Request
{

    public class FindIdRequest : Entity
    {
        private ValidationResult _validationResult;

        public string UserName
        {
            get;
            set;
        }

        public string ProjectName
        {
            get;
            set;
        }

        public IEnumerable<string> UniqueFieldNames
        {
            get;
            set;
        }

        public IEnumerable<string> UniqueFieldValues
        {
            get;
            set;
        }

        public string Location
        {
            get;
            set;
        }


        public int LocationLevel
        {
            get;
            set;
        }

        public string WhereFilter
        {
            get;
            set;
        }


        public override ValidationResult Validate()
        {
            // A new result is made on every call, so messages from an earlier validation never
            // carry over.
            _validationResult = new ValidationResult();
            if (string.IsNullOrEmpty(ProjectName))
            {
                _validationResult.WithErrors("The project Name is required");
            }
            // Count enumerates the sequence, and a null sequence and an empty one both fail.
            if (UniqueFieldNames == null || UniqueFieldNames.Count() == 0)
            {
                _validationResult.WithErrors("The Unique Field Names  is required");
            }

            if (UniqueFieldValues == null || UniqueFieldValues.Count() == 0)
            {
                _validationResult.WithErrors("The Unique Field Values  is required");
            }

            return _validationResult;
        }
    }
}
