/*
 * Loads scheme rows whose TODATE is later than the database server's current time and keeps them
 * in a shared IMemoryCache, so they can be read again without a new query. cacheSchemeData checks
 * six cache entries one at a time, runs the matching Dapper query only for an entry that is
 * missing, and stores the result for 15 hours. DatabaseKey builds the start of each key from the
 * connection's server and database names, which keeps rows from different databases apart in one
 * cache. Only an instance built with the IMemoryCache constructor can load data.
 */
using System.Linq;
using Microsoft.Extensions.Caching.Memory;
using System.Data.SqlClient;
using ImsPosLibraryCore.BusinessModels;
using ImsPosLibraryCore.Models;
using SchemeEngine.Model;
using Dapper;

namespace SchemeEngine
{
    public class SchemeCalculaionLibBase
    {
        private readonly string _connectionString;
        private readonly IMemoryCache _cache;

        /// <summary>
        /// Leaves _cache null, so cacheSchemeData on an instance built this way throws
        /// InvalidOperationException before any query runs.
        /// </summary>
        public SchemeCalculaionLibBase(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Use this constructor for caching: every cacheSchemeData call reads and writes the
        /// IMemoryCache passed here.
        /// </summary>
        public SchemeCalculaionLibBase(string connectionString, IMemoryCache memoryCache)
        {
            _connectionString = connectionString;
            _cache = memoryCache;
        }

        /// <summary>
        /// Returns a Task, so callers can await completion and observe exceptions. The database is
        /// reached through conUser.userConnectionString, not the constructor's connection string.
        /// </summary>
        public async Task cacheSchemeData(ConnectingUser conUser)
        {
            // The catch rethrows with a bare throw, which keeps the original stack trace, so the
            // InvalidOperationException or any SqlException from a query reaches the awaiting
            // caller unchanged.
            try
            {
                if (_cache == null)
                {
                    // Handle the case where _cache is null
                    throw new InvalidOperationException("Cache is not initialized.");
                
                }
                using SqlConnection conn = new SqlConnection(conUser.userConnectionString);
                // Each database's rows are cached under its own keys, so users of other databases
                // sharing the cache never read them.
                string databaseKey = DatabaseKey(conn);
                // The generic TryGetValue returns false both when the key is absent and when the
                // stored value is not an IEnumerable<SchemeMaster>, and either case reloads. Each
                // of the six entries is checked on its own, so only the expired ones are queried
                // again. With DataSource srv and Database shop, the key is
                // srv/shop/ActiveSchemeMaster.
                if (!_cache.TryGetValue(databaseKey + "ActiveSchemeMaster", out IEnumerable<SchemeMaster> schemeMasterModels))
                {
                    // conn is never opened here; Dapper opens the closed connection for each query
                    // and closes it afterwards. GETDATE() is taken at load time, so a scheme whose
                    // TODATE passes within the next 15 hours stays in the cached list until the
                    // entry expires.
                    schemeMasterModels = (await conn.QueryAsync<SchemeMaster>("select * from SCHEME_MASTER where TODATE > GETDATE()")).ToList();
                    // The expiry is absolute from the moment of Set, so the entry is dropped 15
                    // hours after loading no matter how often it is read.
                    MemoryCacheEntryOptions schemeMasterCacheOptions = new MemoryCacheEntryOptions
                    {
                        AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(15)
                    };
                    _cache.Set(databaseKey + "ActiveSchemeMaster", schemeMasterModels, schemeMasterCacheOptions);
                }
                if (!_cache.TryGetValue(databaseKey + "ActiveSchemeAreaDetail", out IEnumerable<SchemeAreaDetails> schemeAreaModels))
                {
                    // The join uses the same TODATE test as the master query, so detail rows of
                    // schemes that have already ended are left out.
                    var schemeArea = (await conn.QueryAsync<SchemeAreaDetails>("select * from SCHEME_MASTER sm join SCHEME_AREA_DETAIL sa on sm.SCHEMENO = sa.SCHEMENO where sm.TODATE > GETDATE()"));
                    schemeAreaModels = schemeArea.ToList();
                    MemoryCacheEntryOptions schemeAreaOption = new MemoryCacheEntryOptions
                    {
                        AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(15)
                    };
                    _cache.Set(databaseKey + "ActiveSchemeAreaDetail", schemeArea, schemeAreaOption);
                }
                if (!_cache.TryGetValue(databaseKey + "ActiveSchemeBrandDetail", out IEnumerable<SchemeBrandDetail> schemeBrandModels))
                {
                    var schemeBrand = (await conn.QueryAsync<SchemeBrandDetail>("select * from SCHEME_MASTER sm join SCHEME_BRAND_DETAIL sa on sm.SCHEMENO = sa.SCHEMENO where sm.TODATE > GETDATE()"));
                    schemeBrandModels = schemeBrand.ToList();
                    MemoryCacheEntryOptions schemeBrandOption = new MemoryCacheEntryOptions
                    {
                        AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(15)
                    };
                    _cache.Set(databaseKey + "ActiveSchemeBrandDetail", schemeBrand, schemeBrandOption);
                }
                if (!_cache.TryGetValue(databaseKey + "ActiveSchemeDiscountRange", out IEnumerable<SchemeDiscountDetail> schemeDiscountModels))
                {
                    var schemeDiscount = (await conn.QueryAsync<SchemeDiscountDetail>("select * from SCHEME_MASTER sm join SCHEME_DISCOUNT_RANGE sa on sm.SCHEMENO = sa.SCHEMENO where sm.TODATE > GETDATE()"));
                    schemeDiscountModels = schemeDiscount.ToList();
                    MemoryCacheEntryOptions schemeDiscountOptions = new MemoryCacheEntryOptions
                    {
                        AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(15)
                    };
                    _cache.Set(databaseKey + "ActiveSchemeDiscountRange", schemeDiscount, schemeDiscountOptions);
                }
                if (!_cache.TryGetValue(databaseKey + "ActiveSchemeChannelExclusion", out IEnumerable<SchemeChannelDetail> schemeChannelModels))
                {
                    var schemeChannel = (await conn.QueryAsync<SchemeChannelDetail>("select * from SCHEME_MASTER sm join SCHEME_CHANNEL_EXCLUSION sa on sm.SCHEMENO = sa.SCHEMENO where sm.TODATE > GETDATE()"));
                    schemeChannelModels = schemeChannel.ToList();
                    MemoryCacheEntryOptions schemeChannelOptions = new MemoryCacheEntryOptions
                    {
                        AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(15)
                    };
                    _cache.Set(databaseKey + "ActiveSchemeChannelExclusion", schemeChannel, schemeChannelOptions);
                }
                if (!_cache.TryGetValue(databaseKey + "ActiveSchemeSubtypeExclusion", out IEnumerable<SchemeSubtypeDetail> schemeSubtypeModels))
                {
                    var schemeSubtype = (await conn.QueryAsync<SchemeSubtypeDetail>("select * from SCHEME_MASTER sm join SCHEME_SUBTYPE_EXCLUSION sa on sm.SCHEMENO = sa.SCHEMENO where sm.TODATE > GETDATE()"));
                    MemoryCacheEntryOptions schemeSubtypeOptions = new MemoryCacheEntryOptions
                    {
                        AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(15)
                    };
                    _cache.Set(databaseKey + "ActiveSchemeSubtypeExclusion", schemeSubtype, schemeSubtypeOptions);
                }
            }
            catch (Exception)
            {
                throw;
            }
         }

        /// <summary>
        /// The start of every cache key for the connection's server and database, the same in this
        /// class and in SchemeCalculaionLib.
        /// </summary>
        protected static string DatabaseKey(SqlConnection conn) => conn.DataSource + "/" + conn.Database + "/";
    }
}
