/*
 * Declares the scheme service contract: a string-returning test call, a void details call, and an
 * asynchronous search-and-calculate that returns wrapped scheme results.
 */
using ImsPosLibraryCore.BusinessModels.DMS_Scheme;
using ImsPosLibraryCore.Models;
using System.Threading.Tasks;

namespace SchemeEngine.Interface
{
    public interface ISchemeService
    {
        string TestScheme(FunctionRequest<List<SchemeRequest>?> req);
        void GetSchemeDetails(ConnectingUser conUser, FunctionRequest<List<SchemeRequest>?> req);
        /// <summary>
        /// Unlike the other two members, this one takes the request list directly, not inside a
        /// FunctionRequest, and the list is non-nullable.
        /// </summary>
        Task<FunctionResponse<List<SchemeReturnModel>>> SearchSchemeAndCalculate(ConnectingUser conUser, List<SchemeRequest> req);
    }
}
