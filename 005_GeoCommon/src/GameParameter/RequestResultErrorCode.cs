/*
 * Extension methods on RequestResult that map an outcome to a numeric error code and say whether a
 * retry is allowed.
 */
namespace Geo.Common.GameParameter
{
    /// <summary>
    /// リクエスト結果の代表値を定義する
    /// 変更する際は必ずデータベース担当にもご連絡下さい。
    /// </summary>
    public static class RequestResultErrorCode
    {
        private const uint NO_ERROR_CODE = 0;
        public static bool hasErrorCode( this RequestResult _request_result ) { return ErrorCode( _request_result ) != NO_ERROR_CODE; }
        /// <summary>
        /// Only six results get nonzero codes, 1, 2 and 4 to 7, with 3 unused; every other value,
        /// DbCrowded included, maps to 0, so hasErrorCode is false for DbCrowded even though
        /// EnableRetry is true for it.
        /// </summary>
        public static uint ErrorCode( this RequestResult _request_result )
        {
            switch( _request_result )
            {
                case RequestResult.Fail:
                    return 1;
                case RequestResult.DualEntry:
                    return 2;
                case RequestResult.NoFields:
                    return 4;
                case RequestResult.NoPlayers:
                    return 5;
                case RequestResult.OverlapLogin:
                    return 6;
                case RequestResult.UnjustParameter:
                    return 7;
            }
            return NO_ERROR_CODE;
        }
        public static bool EnableRetry( this RequestResult _request_result )
        {
            switch( _request_result )
            {
                case RequestResult.DbCrowded:
                    return true;
            }
            return false;
        }
    }
}
