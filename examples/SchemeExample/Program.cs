// Example caller of SchemeEngine: the discounts for one sale line.
//   dotnet run --project examples/SchemeExample -- "<SQL Server connection string>" <company> <retailer> <item> <qty> <amount> [<total weight> [<retailer-level scheme type>]]
using System.Globalization;
using ImsPosLibraryCore.BusinessModels.DMS_Scheme;
using ImsPosLibraryCore.Models;
using Microsoft.Extensions.Caching.Memory;
using SchemeEngine;

if (args.Length < 6)
{
    Console.Error.WriteLine("usage: SchemeExample <connection string> <company> <retailer> <item> <qty> <amount> [<total weight> [<retailer-level scheme type>]]");
    return 1;
}
var line = new SchemeRequest
{
    CompanyId = args[1],
    RetailerCode = args[2],
    Mcode = args[3],
    Qty = decimal.Parse(args[4], CultureInfo.InvariantCulture),
    Amount = decimal.Parse(args[5], CultureInfo.InvariantCulture),
    TotalWeight = args.Length > 6 ? decimal.Parse(args[6], CultureInfo.InvariantCulture) : 0,
    RetailerLevelSchemeType = args.Length > 7 ? int.Parse(args[7]) : 0
};

using var cache = new MemoryCache(new MemoryCacheOptions());
var schemes = new SchemeCalculaionLib(args[0], cache);
var response = await schemes.SearchSchemeAndCalculate(new ConnectingUser { userConnectionString = args[0] }, new List<SchemeRequest> { line });

foreach (var scheme in response.result)
{
    Console.WriteLine($"{scheme.Mcode}\t{scheme.SchemeNo}\t{scheme.SchemeDescription}\t{scheme.Discount:0.00}");
}
if (response.result.Count == 0)
{
    Console.WriteLine($"No scheme applies to {line.Mcode}.");
}
return 0;
