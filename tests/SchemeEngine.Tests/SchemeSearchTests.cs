using ImsPosLibraryCore.BusinessModels.DMS_Scheme;
using ImsPosLibraryCore.Models;
using Microsoft.Extensions.Caching.Memory;
using SchemeEngine.Interface;
using Xunit;

namespace SchemeEngine.Tests
{
    public class SchemeSearchTests
    {
        [Fact]
        public void TestScheme_without_request_answers_a_message()
        {
            ISchemeService service = new SchemeCalculaionLib("Server=unused", new MemoryCache(new MemoryCacheOptions()));

            Assert.Equal("No scheme request was given.", service.TestScheme(null!));
            Assert.Equal("No scheme request was given.", service.TestScheme(new FunctionRequest<List<SchemeRequest>?>()));
        }
    }
}
