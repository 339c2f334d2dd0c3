/*
 * Lists 56 monitor items named BITn_m, with n from 0 to 6 and m from 0 to 7.
 */
namespace LANVETEC.Model
{
    public enum MonitorItem
    {
        /// <summary>
        /// Underlying values start at 0, so BITn_m equals 8*n+m; for example BIT1_0 is 8 and BIT6_7
        /// is 55.
        /// </summary>
        BIT0_0, BIT0_1, BIT0_2, BIT0_3, BIT0_4, BIT0_5, BIT0_6, BIT0_7,
        BIT1_0, BIT1_1, BIT1_2, BIT1_3, BIT1_4, BIT1_5, BIT1_6, BIT1_7,
        BIT2_0, BIT2_1, BIT2_2, BIT2_3, BIT2_4, BIT2_5, BIT2_6, BIT2_7,
        BIT3_0, BIT3_1, BIT3_2, BIT3_3, BIT3_4, BIT3_5, BIT3_6, BIT3_7,
        BIT4_0, BIT4_1, BIT4_2, BIT4_3, BIT4_4, BIT4_5, BIT4_6, BIT4_7,
        BIT5_0, BIT5_1, BIT5_2, BIT5_3, BIT5_4, BIT5_5, BIT5_6, BIT5_7,
        BIT6_0, BIT6_1, BIT6_2, BIT6_3, BIT6_4, BIT6_5, BIT6_6, BIT6_7
    }
}
