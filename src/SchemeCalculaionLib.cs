/*
 * Finds the trade schemes that apply to a product sale line and computes a discount from the slab
 * each scheme reaches. All lookups run against lists read from SQL Server tables through Dapper
 * and kept in an IMemoryCache. SchemeSearch picks one of two paths: an approved contract price for
 * the retailer and product, or the structured schemes matched by date, status, brand, distributor,
 * area and channel. SearchSchemeAndCalculate groups those rows by scheme, picks the highest slab
 * the line reaches and turns it into a discount. GetTheSchemeRelatedCachedData gathers every
 * cached list into one SchemeDataResult, loading from the database only the lists whose cache
 * entries are missing or expired.
 */
using Dapper;
using ImsPosLibraryCore.BusinessModels;
using ImsPosLibraryCore.BusinessModels.DMS_Scheme;
using ImsPosLibraryCore.Models;
using Microsoft.Extensions.Caching.Memory;
using SchemeEngine.Interface;
using SchemeEngine.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;


namespace SchemeEngine
{
    /// <summary>
    /// Passes the connection string and cache to the base class and also keeps them here for its
    /// own cache lookups and for TestScheme.
    /// </summary>
    public class SchemeCalculaionLib : SchemeCalculaionLibBase, ISchemeService
    {
        /// <summary>
        /// Shared cache for every list this class loads; the entries outlive a single request.
        /// </summary>
        private readonly IMemoryCache _cache;
        /// <summary>
        /// Used only by TestScheme; the other public methods take their connection string from the
        /// ConnectingUser they are given.
        /// </summary>
        private readonly string _connectionString;
        public SchemeCalculaionLib(string connectionString, IMemoryCache memoryCache) : base(connectionString, memoryCache)
        {
            _cache = memoryCache;
            _connectionString = connectionString;
        }

        /// <summary>
        /// Runs SearchSchemeAndCalculate for the request's lines on the constructor's connection
        /// string and returns the response as JSON.
        /// </summary>
        public string TestScheme(FunctionRequest<List<SchemeRequest>?> req)
        {
            // A missing request or a null data list returns a plain message string rather than
            // JSON.
            if (req?.data == null)
            {
                return "No scheme request was given.";
            }
            var conUser = new ConnectingUser { userConnectionString = _connectionString };
            // Blocks the calling thread until the search finishes. GetAwaiter().GetResult()
            // rethrows the original exception instead of wrapping it in an AggregateException.
            return JsonSerializer.Serialize(SearchSchemeAndCalculate(conUser, req.data).GetAwaiter().GetResult());
        }

        /// <summary>
        /// Works through each request line in order, with no deduplication. Per line it runs
        /// SchemeSearch, splits the rows by scheme number and keeps at most one slab per scheme. A
        /// scheme whose lowest slab is above the line's quantity, weight or amount adds nothing. An
        /// empty request list returns an empty result with the same status.
        /// </summary>
        public async Task<FunctionResponse<List<SchemeReturnModel>>> SearchSchemeAndCalculate(ConnectingUser conUser, List<SchemeRequest> req)
        {   
            List<SchemeReturnModel> result = new List<SchemeReturnModel>();
            foreach (SchemeRequest r in req)
            {
                // Each call rebuilds the cached data set, but only lists missing from the cache or
                // expired go back to the database.
                var schemeRows = await SchemeSearch(r.CompanyId, r.Mcode, r.Qty, r.RetailerCode, r.Amount, r.TotalWeight, r.RetailerLevelSchemeType, conUser);
                // SchemeSearch returns one row per slab, and possibly per brand or area row, so
                // grouping by SchemeNo is what reduces a scheme to a single discount.
                foreach (var scheme in schemeRows.GroupBy(s => s.SchemeNo))
                {
                    // The slab that applies is the highest one whose AboveQty the line reaches, in
                    // the slab's unit: amount, weight (KG or LTR) or quantity.
                    var slab = scheme
                        .Where(s => s.AboveQty <= (s.Unit == "AMOUNT" ? r.Amount : s.Unit == "KG" || s.Unit == "LTR" ? r.TotalWeight : r.Qty))
                        .OrderByDescending(s => s.AboveQty)
                        .FirstOrDefault();
                    // A null slab means no slab threshold was reached for this scheme, and the
                    // scheme is skipped.
                    if (slab != null)
                    {
                        // PERCENT takes that percentage of the line amount, for example Amount
                        // 1000 and Value 5 give 50. Any other ValueType is a per-unit amount times
                        // Qty: Value 2 and Qty 15 give 30. A contract price row (ValueType AMOUNT,
                        // AboveQty 0) therefore yields the approved per-unit discount times Qty.
                        result.Add(new SchemeReturnModel
                        {
                            Mcode = r.Mcode,
                            SchemeNo = slab.SchemeNo,
                            SchemeDescription = slab.SchemeDescription,
                            Discount = slab.ValueType == "PERCENT" ? r.Amount * slab.Value / 100 : slab.Value * r.Qty
                        });
                    }
                }
            }
           // The status text is returned exactly as written here, and callers comparing it must
           // match its casing.
           return  new FunctionResponse<List<SchemeReturnModel>>() { status = "oK", result = result };
        }
        /// <summary>
        /// Loads the cached scheme data and joins brand rows to their master and area rows. Area
        /// rows are kept when DISTRIBUTOR is "ALL" or equals any customer's COMPANYID. It then
        /// filters to two fixed product codes, active status and today's date within the scheme
        /// window. The method is async void, so callers get no Task to await or observe.
        /// </summary>
        public async void GetSchemeDetails(ConnectingUser conUser, FunctionRequest<List<SchemeRequest>> req)
        {
            try
            {
                // Validate conUser parameter  
                if (conUser == null)
                {
                    throw new ArgumentNullException(nameof(conUser));
                }

                // Throws ArgumentException if the connection string is empty; see
                // GetTheSchemeRelatedCachedData.
                SchemeDataResult cachedData = await GetTheSchemeRelatedCachedData(conUser);

                IEnumerable<SchemeMaster> cacheSchemeMaster = cachedData.ActiveSchemeMasterList;
                IEnumerable<SchemeAreaDetails> cacheSchemeAreaDetails = cachedData.ActiveSchemeAreaDetailsList;
                IEnumerable<SchemeBrandDetail> cacheSchemeBrandDetails = cachedData.ActiveSchemeBrandDetailList;
                IEnumerable<RMD_ACLIST_For_Scheme> CustomerDetails = cachedData.AllCustomerList;
                // The Contains on customer company IDs is evaluated again for every area row.
                // Distinct then removes repeated brand rows that matched several area rows.
                var activeSchemeBrandRows = cacheSchemeBrandDetails
                                               .Join(cacheSchemeMaster,
                                                     a => a.SchemeNo,
                                                     b => b.SchemeNo,
                                                     (a, b) => new { a, b })
                                               .Join(cacheSchemeAreaDetails
                                                        .Where(sad => sad.DISTRIBUTOR == "ALL"
                                                        || CustomerDetails.Select(c => c.COMPANYID).Contains(sad.DISTRIBUTOR)),
                                                     a => a.a.SchemeNo,
                                                     x => x.SchemeNo,
                                                     (a, x) => new { a, x })
                                               .Where(a =>
                                           new[] { "FC01018051L", "FC01018001L" }.Contains(a.a.a.MCode)
                                           && DateTime.Today >= a.a.b.FROMDATE && DateTime.Today <= a.a.b.TODATE
                                           && a.a.b.STATUS == 1)
                                               .Select(a => new { a.a.a, a.a.b.FROMDATE, a.a.b.TODATE })
                                               .Distinct()
                                               .ToList();
            }
            catch (Exception)
            {

                // Rethrows with the original stack trace, so the handler does not change what the
                // caller sees.
                throw;
            }
        }
        /// <summary>
        /// Loads seven scheme lists, each either from its cache key or by query. Each query keeps
        /// only schemes whose TODATE is later than the server's current time. The detail tables are
        /// joined to SCHEME_MASTER for that filter, and Dapper maps the joined columns onto each
        /// detail type by name. The tuple order must match the Item numbers read in
        /// GetTheSchemeRelatedCachedData.
        /// </summary>
        private async Task<(IEnumerable<SchemeMaster>, 
            IEnumerable<SchemeAreaDetails>, 
            IEnumerable<SchemeBrandDetail>, 
            IEnumerable<SchemeDiscountDetail>, 
            IEnumerable<SchemeChannelDetail>, 
            IEnumerable<SchemeSubtypeDetail>, 
            IEnumerable<SchemeBudgetVsApplied>)> LoadCachedSchemeDetails(string userConnectionString){
            // The connection is opened by Dapper only when a query actually runs; if every list is
            // already cached, no database call is made.
            using (SqlConnection conn = new SqlConnection(userConnectionString))
            {
                // Active Scheme Details 
                string queryAllActiveSchemeMaster = "select * from SCHEME_MASTER where TODATE > GETDATE()";
                // These joins select every column of both tables, so the mapped detail type
                // receives master columns whose names it shares.
                string schemeAreaDetailsQuery = @"select * from SCHEME_MASTER sm 
                                          join SCHEME_AREA_DETAIL sa on sm.SCHEMENO = sa.SCHEMENO 
                                          where sm.TODATE > GETDATE()";
                string schemeBrandDetailsQuery = @"select * from SCHEME_MASTER sm 
                                           join SCHEME_BRAND_DETAIL sa on sm.SCHEMENO = sa.SCHEMENO 
                                           where sm.TODATE > GETDATE()";
                string schemeDiscountDetailsQuery = @"select * from SCHEME_MASTER sm 
                                              join SCHEME_DISCOUNT_RANGE sa on sm.SCHEMENO = sa.SCHEMENO 
                                              where sm.TODATE > GETDATE()";
                string schemeChannelDetailsQuery = @"select * from SCHEME_MASTER sm 
                                             join SCHEME_CHANNEL_EXCLUSION sa on sm.SCHEMENO = sa.SCHEMENO 
                                             where sm.TODATE > GETDATE()";
                string schemeSubtypeDetailsQuery = @"select * from SCHEME_MASTER sm 
                                             join SCHEME_SUBTYPE_EXCLUSION sa on sm.SCHEMENO = sa.SCHEMENO 
                                             where sm.TODATE > GETDATE()";
                string schemeBudgetVsAppliedQuery = @"select * from SCHEME_MASTER sm 
                                          join SCHEME_BUDGET_VS_APPLIED sa on sm.SCHEMENO = sa.SCHEMENO 
                                          where sm.TODATE > GETDATE()";

                // Awaited one after another because all seven reads share one SqlConnection. Each
                // cache key names one list, and every call in the program that uses the same key
                // gets the same cached list.
                var cachedSchemeMaster = await GetCachedDataAsync<SchemeMaster>("ActiveSchemeMaster", queryAllActiveSchemeMaster, conn);
                var cachedSchemeAreaDetails = await GetCachedDataAsync<SchemeAreaDetails>("ActiveSchemeAreaDetail", schemeAreaDetailsQuery, conn);
                var cachedBrandDetails = await GetCachedDataAsync<SchemeBrandDetail>("ActiveSchemeBrandDetail", schemeBrandDetailsQuery, conn);
                var cachedSchemeDiscountDetail = await GetCachedDataAsync<SchemeDiscountDetail>("ActiveSchemeDiscountRange", schemeDiscountDetailsQuery, conn);
                var cachedChannelDetail = await GetCachedDataAsync<SchemeChannelDetail>("ActiveSchemeChannelExclusion", schemeChannelDetailsQuery, conn);
                var cachedSchemeSubtypeDetail = await GetCachedDataAsync<SchemeSubtypeDetail>("ActiveSchemeSubtypeExclusion", schemeSubtypeDetailsQuery, conn);
                var cachedSchemeBudgetVsApplied = await GetCachedDataAsync<SchemeBudgetVsApplied>("ActiveSchemeBudgetVsApplied", schemeBudgetVsAppliedQuery, conn);

                return (cachedSchemeMaster, cachedSchemeAreaDetails, cachedBrandDetails, cachedSchemeDiscountDetail, cachedChannelDetail, cachedSchemeSubtypeDetail, cachedSchemeBudgetVsApplied);
            }
        }
        /// <summary>
        /// Loads six reference lists used by SchemeSearch: customers, companies, price approvals,
        /// active price formulas, the channel hierarchy view and menu items. Like
        /// LoadCachedSchemeDetails, each list comes from the cache when present and is otherwise
        /// queried on this one connection.
        /// </summary>
        public async Task<(IEnumerable<RMD_ACLIST_For_Scheme>, IEnumerable<CompanyForScheme>, IEnumerable<PriceApprovalModel>, IEnumerable<PriceDetail>, IEnumerable<ChannelHierarchyModel>, IEnumerable<MenuitemModelForScheme>)> LoadCachedOtherTable(string userConnectionString)
        {
            using (SqlConnection conn = new SqlConnection(userConnectionString))
            {
                // Active Scheme Other Details 
                string CustomerMasterQuery = "select * from RMD_ACLIST WHERE LEFT(ACID,2) = 'PA'";
                string CompanyDetailQuery = "select * from company";
                string vChannelHierarchyQuery = "select * from vwChannelHierarchy";
                string PriceApprovalQuery = "select * from PRICE_APPROVAL";
                string ActivePriceFormulaMasterQuery = "select * from PRICE_FORMULA_MASTER where TODATE > GETDATE()";
                string MenuItemQuery = "select * from MENUITEM";

                // The AllCustomer list holds only RMD_ACLIST rows whose ACID starts with 'PA', so
                // retailers outside that prefix are never found by code.
                var cachedCustomerMaster = await GetCachedDataAsync<RMD_ACLIST_For_Scheme>("AllCustomer", CustomerMasterQuery, conn);
                var cachedCompanyDetails = await GetCachedDataAsync<CompanyForScheme>("AllCompany", CompanyDetailQuery, conn);
                
                var cachedPriceApprovalDetails = await GetCachedDataAsync<PriceApprovalModel>("AllPriceApproval", PriceApprovalQuery, conn);
                // Only price formulas whose TODATE is after the server's current time are loaded,
                // so approvals for products without an active formula never join.
                var cachedPriceFormulaDetails = await GetCachedDataAsync<PriceDetail>("ActivePriceFormulaMaster", ActivePriceFormulaMasterQuery, conn);
                var cachedChannelHierarchyDetails = await GetCachedDataAsync<ChannelHierarchyModel>("vChannelHierarchy", vChannelHierarchyQuery, conn);

                var cachedMenuItemDetails = await GetCachedDataAsync<MenuitemModelForScheme>("AllMenuItem", MenuItemQuery, conn);

                // Customers are Item1 and companies Item2; GetTheSchemeRelatedCachedData relies on
                // this order.
                return (cachedCustomerMaster, cachedCompanyDetails, cachedPriceApprovalDetails, cachedPriceFormulaDetails, cachedChannelHierarchyDetails, cachedMenuItemDetails);
            }
        }
        /// <summary>
        /// Returns the list cached under cacheKey for the connection's server and database, or runs
        /// the query with Dapper, caches the rows and returns them. The caller owns the connection
        /// and disposes of it.
        /// </summary>
        private async Task<IEnumerable<T>> GetCachedDataAsync<T>(string cacheKey, string query, SqlConnection conn)
        {
            // DatabaseKey(conn) is prefixed so the same list name loaded through different
            // connections gets separate cache entries.
            cacheKey = DatabaseKey(conn) + cacheKey;
            IEnumerable<T> cachedData;
            // A cache hit returns the stored list itself, so every caller sees the same instance
            // until the entry expires.
            if (!_cache.TryGetValue(cacheKey, out cachedData))
            {
                // ToList materialises the rows before caching, so the cache holds a finished list
                // and not a deferred query tied to the connection.
                cachedData = (await conn.QueryAsync<T>(query)).ToList();
                // Expiry is absolute: each list is reloaded 15 hours after it was stored, however
                // often it is read. Lists expire independently, so they can come from different
                // load times.
                var cacheOptions = new MemoryCacheEntryOptions
                {
                    AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(15)
                };
                // Two concurrent misses on the same key both query, and the later Set replaces the
                // earlier entry.
                _cache.Set(cacheKey, cachedData, cacheOptions);
            }

            // On a miss the list returned is the same instance just placed in the cache.
            return cachedData;
        }

        /// <summary>
        /// Returns candidate scheme rows for one product line and retailer. A non-zero approved
        /// contract price for the retailer and product wins outright and returns a single
        /// CONTRACTPRICE row. Otherwise all structured schemes that pass the date, status,
        /// distributor, product, channel and retailer-level checks are returned. Each scheme
        /// returns one row per slab, and slabs are not chosen here.
        /// </summary>
        public async Task<List<SchemeResultReturnModel>> SchemeSearch(string companyId, string mcode, decimal qty, string retailerCode, decimal amount, decimal totalWeight, int retailerLevelSchemeType, ConnectingUser conUser)
        {
            List<SchemeResultReturnModel> schemeResult = new List<SchemeResultReturnModel>();
            // The null check must come before GetTheSchemeRelatedCachedData, which reads
            // conUser.userConnectionString without checking conUser.
            if (conUser is null)
            {
                throw new ArgumentNullException(nameof(conUser));
            }

            // Any of the cached lists can come back empty from its query, and then every join
            // below simply produces no rows.
            var cachedData = await GetTheSchemeRelatedCachedData(conUser);

            IEnumerable<SchemeMaster> cacheSchemeMaster = cachedData.ActiveSchemeMasterList;
            IEnumerable<SchemeAreaDetails> cacheSchemeAreaDetails = cachedData.ActiveSchemeAreaDetailsList;
            IEnumerable<SchemeBrandDetail> cacheSchemeBrandDetails = cachedData.ActiveSchemeBrandDetailList;
            IEnumerable<SchemeDiscountDetail> cacheSchemeDiscount = cachedData.ActiveSchemeDiscountList;
            IEnumerable<CompanyForScheme> CompanyDetails = cachedData.CompanyList;
            IEnumerable<RMD_ACLIST_For_Scheme> CustomerDetails = cachedData.AllCustomerList;
            IEnumerable<ChannelHierarchyModel> vChannelHierarchyDetails = cachedData.vChannelHierarchyList;
            IEnumerable<PriceApprovalModel> PriceApprovalDetail = cachedData.AllPriceApprovalList;
            IEnumerable<PriceDetail> PriceFormulaDetails = cachedData.ActivePriceFormulaMaster;
            IEnumerable<MenuitemModelForScheme> menuItemDetails = cachedData.MenuItemList;
            IEnumerable<SchemeBudgetVsApplied> schemeBudgetVsApplied = cachedData.SchemeBudgetVsAppliedList;

            string customerID = string.Empty;
            string relevantCompanyId = CompanyDetails
                                        .Where(c => c.COMPANYID == companyId)
                                        .Select(c => c.COMPANYID)
                                        .FirstOrDefault();

            // Maps the retailer's account code to its customerID for the price approval lookup; it
            // stays null when no customer has that ACID.
            customerID = CustomerDetails
                .Where(r => r.ACID == retailerCode)
                .Select(r => r.customerID)
                .FirstOrDefault();


            // Joins approvals to active price formulas by product code. It keeps only the approval
            // for this product and customer that is approved and valid now, and takes the first
            // match in list order. PRICE types discount the formula's selling price down to the
            // approved rate: 200 less 180 gives 20. Other types take a percentage of it: 200 at 5
            // gives 10.
            var schemePriceResult = PriceApprovalDetail
                              .Join(PriceFormulaDetails,
                                    a => a.PRODUCTCODE,
                                    b => b.MCODE,
                                    (a, b) => new { a, b })
                              .Where(a => a.a.PRODUCTCODE == mcode &&
                                          a.a.RETAILERCODE == customerID &&
                                          a.a.VALIDFROM <= DateTime.Now &&
                                          a.a.VALIDTO >= DateTime.Now &&
                                          a.a.isApproved == 1)
                              .Select(a => new {
                                  a.a.SCHEMENO,
                                  ApprovedDiscount = a.a.TYPE == "PRICE" ? (a.b.DISTSELLINGPRICE - a.a.APPROVEDSELLINGRATE) :
                                    (a.b.DISTSELLINGPRICE * a.a.APPROVEDDISCOUNT) / 100 })
                              .FirstOrDefault();
            // A zero approved discount, such as an approved rate equal to the selling price, falls
            // through to the structured schemes.
            if (schemePriceResult != null && schemePriceResult.ApprovedDiscount != decimal.Zero)
            {
                // Builds a fixed-shape row with AboveQty 0, Unit EACH and ValueType AMOUNT. This
                // makes SearchSchemeAndCalculate always select it and apply Value once per unit of
                // quantity.
                var schemeResultObj = new SchemeResultReturnModel();
                schemeResultObj.SchemeNo = schemePriceResult.SCHEMENO;
                schemeResultObj.SchemeDescription = "CONTRACTPRICE";
                schemeResultObj.Type = "PRICE";
                schemeResultObj.SchemeType = "AMOUNT";
                schemeResultObj.Budget = 0;
                schemeResultObj.Claimable = 1;
                schemeResultObj.ProRata = 0;
                schemeResultObj.QPS = 0;
                schemeResultObj.Combi = 0;
                schemeResultObj.RetailerLevelScheme = 0;
                schemeResultObj.BudgetLevel = string.Empty;
                schemeResultObj.AreaBudget = 0;
                schemeResultObj.AboveQty = 0;
                schemeResultObj.Unit = "EACH";
                schemeResultObj.Value = schemePriceResult.ApprovedDiscount;
                schemeResultObj.SchemeDiscountType = "AMOUNT";
                schemeResultObj.ValueType = "AMOUNT";
                schemeResult.Add(schemeResultObj);
            }
            else
            {
                // Retrieve customer and channel hierarchy details
                var tradeDetails = CustomerDetails
                                    .Join(vChannelHierarchyDetails,
                                          a => a.OutletType,
                                          b => b.OutletTypeCode,
                                          (a, b) => new { a, b })
                                    .Where(a => a.a.ACID == retailerCode)
                                    .Select(a => new
                                    {
                                        TradeChannel = a.b.TradeChannelName,
                                        TradeType = a.b.TradeTypeName,
                                        OutletType = a.b.OutletTypeCode,
                                    })
                                    .FirstOrDefault();

                // Get mcode weight details
                var mcodeweight = menuItemDetails
                                    .Where(m => m.MCODE == mcode && m.DISMODE == "DISCOUNTABLE")
                                    .Select(m => new 
                                    {
                                        Weight = m.Weighable?.ToUpper() switch
                                        {
                                            "GM" or "ML" => m.GWEIGHT / 1000,
                                            "KG" or "LTR" => m.GWEIGHT,
                                            _ => 0
                                        }
                                    })
                                    .FirstOrDefault()?.Weight;
                // Scheme Structured Wise
                var schemeDetails = (from a in cacheSchemeMaster
                                     join b in cacheSchemeBrandDetails on a.SchemeNo equals b.SchemeNo
                                     join c in (from v in vChannelHierarchyDetails
                                                join s in cacheSchemeAreaDetails on new { v.DISTRIBUTOR } equals new { s.DISTRIBUTOR } into sa
                                                from s in sa.DefaultIfEmpty()
                                                where v.DISTRIBUTOR == companyId && s != null
                                                select s).Distinct() on a.SchemeNo equals c.SchemeNo
                                     join d in (from sd in cacheSchemeDiscount
                                                select new
                                                {
                                                    // For each slab, NextAboveQty is the smallest higher
                                                    // AboveQty in the same scheme. For slabs 10, 20 and
                                                    // 50 this gives 20, 50 and then the type's default
                                                    // for the top slab.
                                                    sd.SchemeNo,
                                                    sd.AboveQty,
                                                    sd.ValueType,
                                                    sd.SchemeType,
                                                    Unit = sd.Uom,
                                                    sd.Value,
                                                    NextAboveQty = cacheSchemeDiscount
                                                                    .Where(n => n.SchemeNo == sd.SchemeNo
                                                                    && n.AboveQty > sd.AboveQty)
                                                                    .OrderBy(n => n.AboveQty)
                                                                    .Select(n => n.AboveQty)
                                                                    .FirstOrDefault()
                                                }) on a.SchemeNo equals d.SchemeNo
                                     join e in schemeBudgetVsApplied
                                          on new { a.SchemeNo, COMPANYID = companyId }
                                          equals new { e.SchemeNo, e.COMPANYID } into se
                                     from e in se.DefaultIfEmpty()
                                     where a.FROMDATE <= DateTime.Today
                                           && a.TODATE >= DateTime.Today
                                           && (string.IsNullOrEmpty(b.DISTRIBUTOR)
                                           || b.DISTRIBUTOR == "All"
                                           || b.DISTRIBUTOR == companyId)
                                           && (string.IsNullOrEmpty(b.MCode)
                                           || b.MCode == mcode)
                                           && (b.Channel == tradeDetails?.TradeChannel
                                           || b.Channel == tradeDetails?.TradeType
                                           || b.Channel == tradeDetails?.OutletType)
                                           && a.STATUS == 1
                                           && a.RETAILERLEVELSCHEMETYPE == retailerLevelSchemeType
                                     select new SchemeResultReturnModel()
                                     {
                                         // Before this projection, a channel hierarchy row is
                                         // found for the retailer's outlet type. Brand rows must
                                         // then name its trade channel, trade type or outlet type.
                                         // If the retailer has no such row, every comparison is
                                         // against null, and only brand rows with a null Channel
                                         // pass. Area rows come only from hierarchy rows whose
                                         // DISTRIBUTOR is the given company.
                                         SchemeNo = a.SchemeNo,
                                         SchemeDescription = a.SchemeDescription,
                                         Type = a.Type,
                                         SchemeType = a.SchemeType,
                                         Budget = a.Budget,
                                         RemainingBudget = 0,
                                         MCODE = b.MCode,
                                         Claimable = a.Claimable,
                                         ProRata = a.Prorata,
                                         QPS = a.Qps,
                                         Combi = a.Combi,
                                         RetailerLevelScheme = a.RetailerLevelScheme,
                                         BudgetLevel = a.BudgetLevel,
                                         AreaBudget = 0,
                                         AboveQty = d.AboveQty,
                                         Unit = d.Unit,
                                         Value = d.Value,
                                         SchemeDiscountType = d.SchemeType,
                                         ValueType = d.ValueType,
                                         SchemeNature = a.RetailerLevelScheme == 1 && a.RETAILERLEVELSCHEMETYPE == 1 ? "A"
                                         : (a.RetailerLevelScheme == 1 && a.RETAILERLEVELSCHEMETYPE == 0 ? "E" : "N")
                                     }).ToList();
                // Rows multiply across every matching brand row, area row and slab of a scheme.
                // The area subquery is made Distinct to limit this, and SearchSchemeAndCalculate
                // regroups the rows by SchemeNo.
                schemeResult.AddRange(schemeDetails);
            }
            // An empty list means neither a contract price nor any structured scheme matched.
            return schemeResult;
        }
        /// <summary>
        /// Gathers all cached lists into one SchemeDataResult, loading scheme tables first and
        /// reference tables second. The lists are the cached instances themselves, so changing
        /// their contents would change what later calls see.
        /// </summary>
        private async Task<SchemeDataResult> GetTheSchemeRelatedCachedData(ConnectingUser conUser)
        {
            // conUser must be non-null here; only the connection string is checked.
            if (string.IsNullOrEmpty(conUser.userConnectionString))
            {
                throw new ArgumentException("User connection string is null or empty.", nameof(conUser.userConnectionString));
            }

            // Checked before any loading so that a missing cache fails here, before any database
            // work.
            if (_cache == null)
            {
                throw new InvalidOperationException("Cache is not initialized.");
            }

            // Both loaders open their own connection in turn, so at most one connection from this
            // method is open at a time.
            var cacheSchemeResults = await LoadCachedSchemeDetails(conUser.userConnectionString);
            var cachedOtherTableResult = await LoadCachedOtherTable(conUser.userConnectionString);

            // Item numbers follow the tuple order of the two loaders; reordering either tuple
            // requires changing this mapping.
            var result = new SchemeDataResult
            {
                ActiveSchemeMasterList = cacheSchemeResults.Item1,
                ActiveSchemeAreaDetailsList = cacheSchemeResults.Item2,
                ActiveSchemeBrandDetailList = cacheSchemeResults.Item3,
                ActiveSchemeDiscountList = cacheSchemeResults.Item4,
                CompanyList = cachedOtherTableResult.Item2,
                AllCustomerList = cachedOtherTableResult.Item1,
                AllPriceApprovalList = cachedOtherTableResult.Item3,
                ActivePriceFormulaMaster = cachedOtherTableResult.Item4,
                vChannelHierarchyList = cachedOtherTableResult.Item5,
                MenuItemList = cachedOtherTableResult.Item6,
                SchemeBudgetVsAppliedList = cacheSchemeResults.Item7
            };

            return result;
        }

        /// <summary>
        /// Carries the cached lists from GetTheSchemeRelatedCachedData to the scheme lookups; each
        /// property is filled from one cache key.
        /// </summary>
        public class SchemeDataResult
        {
            /// <summary>
            /// Holds only schemes whose TODATE was after the current time when the list was loaded.
            /// Because of the 15-hour cache lifetime, the date checks in the lookups are still
            /// needed.
            /// </summary>
            public IEnumerable<SchemeMaster> ActiveSchemeMasterList { get; set; }
            public IEnumerable<SchemeAreaDetails> ActiveSchemeAreaDetailsList { get; set; }
            public IEnumerable<SchemeBrandDetail> ActiveSchemeBrandDetailList { get; set; }
            public IEnumerable<SchemeDiscountDetail> ActiveSchemeDiscountList { get; set; }
            
            public IEnumerable<CompanyForScheme> CompanyList { get; set; }
            public IEnumerable<RMD_ACLIST_For_Scheme> AllCustomerList { get; set; }
            public IEnumerable<PriceApprovalModel> AllPriceApprovalList { get; set; }
            public IEnumerable<PriceDetail> ActivePriceFormulaMaster { get; set; }
            public IEnumerable<ChannelHierarchyModel> vChannelHierarchyList { get; set; }
            public IEnumerable<MenuitemModelForScheme> MenuItemList { get; set; }
            public IEnumerable<SchemeBudgetVsApplied> SchemeBudgetVsAppliedList { get; set; }
        }
    }
}
