/*
 * Checks request validation in the Entities library and the shape of the codes built from an
 * ErrorId. An empty names array fails validation the same way as a missing member.
 */
using System.Linq;
using Entities.Common;
using Entities.Request;
using Xunit;

namespace Census.Tests
{
    public class EntitiesTests
    {
        [Fact]
        public void FindIdRequestValidatesRequiredMembers()
        {
            FindIdRequest valid = new FindIdRequest { ProjectName = "Assets", UniqueFieldNames = new[] { "Tag" }, UniqueFieldValues = new[] { "A-1" } };
            Assert.True(valid.Validate().IsOk);

            FindIdRequest invalid = new FindIdRequest { UniqueFieldNames = new string[0] };
            var result = invalid.Validate();
            Assert.False(result.IsOk);
            Assert.Contains("The project Name is required", result.Messages);
            Assert.Contains("The Unique Field Names  is required", result.Messages);
            Assert.Contains("The Unique Field Values  is required", result.Messages);
        }

        [Fact]
        public void GetErrorCodeGivesOneCodeWithIdAndMessage()
        {
            // GetErrorCode yields a sequence holding exactly one code, with the id it was called
            // on and the message given.
            ErrorCode code = ErrorId.DataAccess.GetErrorCode("no connection").Single();
            Assert.Equal(ErrorId.DataAccess, code.ErrorId);
            Assert.Equal("no connection", code.ErrorMessage);
        }
    }
}
