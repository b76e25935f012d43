/*
 * Lists EC2 instance types as members with explicit integer values. Names use underscores where
 * the service uses dots, and AwsInstanceTypeHelper.TryParse maps the dotted form onto them. Values
 * are grouped by family, but they do not follow declaration order and they leave gaps. So a
 * member's number cannot be derived from its position, and changing a number changes what that
 * integer converts to.
 */
namespace Talmevel.Common.Enums
{
    public enum AwsInstanceType
    {
        /// <summary>
        /// This is the default of the type and the value Enum.TryParse leaves on failure.
        /// </summary>
        Unknown = 0,

        // General purpose
        //   see https://aws.amazon.com/ec2/instance-types/#General_Purpose

        m1_small = 328,
        /// <summary>
        /// The m1 and m2 members take 328 to 334 and m3 continues at 335, so these families sit
        /// above the newer ones.
        /// </summary>
        m1_medium = 329,
        m1_large = 330,
        m1_xlarge = 331,
        m2_xlarge = 332,
        m2_2xlarge = 333,
        m2_4xlarge = 334,

        m3_medium = 335,
        m3_large = 336,
        m3_xlarge = 337,
        m3_2xlarge = 338,


        /// <summary>
        /// m4 restarts at 112, below the m1 to m3 numbers, so ids need not rise with declaration
        /// order.
        /// </summary>
        m4_large = 112,
        m4_xlarge = 113,
        m4_2xlarge = 114,
        m4_4xlarge = 115,
        m4_10xlarge = 116,
        m4_16xlarge = 117,

        /// <summary>
        /// m5 takes 118 to 125, directly after m4's 117.
        /// </summary>
        m5_large = 118,
        m5_xlarge = 119,
        m5_2xlarge = 120,
        m5_4xlarge = 121,
        m5_8xlarge = 122,
        m5_12xlarge = 123,
        m5_16xlarge = 124,
        m5_24xlarge = 125,

        /// <summary>
        /// 126 is not used; m5a starts at 127.
        /// </summary>
        m5a_large = 127,
        m5a_xlarge = 128,
        m5a_2xlarge = 129,
        m5a_4xlarge = 130,
        m5a_8xlarge = 131,
        m5a_12xlarge = 132,
        m5a_16xlarge = 133,
        m5a_24xlarge = 134,

        m5ad_large = 135,
        m5ad_xlarge = 136,
        m5ad_2xlarge = 137,
        m5ad_4xlarge = 138,
        m5ad_8xlarge = 139,
        m5ad_12xlarge = 140,
        m5ad_16xlarge = 141,
        m5ad_24xlarge = 142,

        /// <summary>
        /// m5d runs 143 to 150, and 151 is skipped before m5dn.
        /// </summary>
        m5d_large = 143,
        m5d_xlarge = 144,
        m5d_2xlarge = 145,
        m5d_4xlarge = 146,
        m5d_8xlarge = 147,
        m5d_12xlarge = 148,
        m5d_16xlarge = 149,
        m5d_24xlarge = 150,

        m5dn_large = 152,
        m5dn_xlarge = 153,
        m5dn_2xlarge = 154,
        m5dn_4xlarge = 155,
        m5dn_8xlarge = 156,
        m5dn_12xlarge = 157,
        m5dn_16xlarge = 158,
        m5dn_24xlarge = 159,

        m5n_large = 160,
        m5n_xlarge = 161,
        m5n_2xlarge = 162,
        m5n_4xlarge = 163,
        m5n_8xlarge = 164,
        m5n_12xlarge = 165,
        m5n_16xlarge = 166,
        m5n_24xlarge = 167,

        // Burstable general purpose
        //   see https://aws.amazon.com/ec2/instance-types/#Burstable_Performance_Instances

        t2_nano = 267,
        /// <summary>
        /// The t2 group starts at 267 with t2_nano, so 266 lies unused between r6gd and t2.
        /// </summary>
        t2_micro = 268,
        t2_small = 269,
        t2_medium = 270,
        t2_large = 271,
        t2_xlarge = 272,
        t2_2xlarge = 273,

        t3_nano = 274,
        t3_micro = 275,
        t3_small = 276,
        t3_medium = 277,
        t3_large = 278,
        t3_xlarge = 279,
        t3_2xlarge = 280,

        t3a_nano = 281,
        t3a_micro = 282,
        t3a_small = 283,
        t3a_medium = 284,
        t3a_large = 285,
        t3a_xlarge = 286,
        t3a_2xlarge = 287,

        /// <summary>
        /// t4g ends at 294, and 295 to 314 carry no member.
        /// </summary>
        t4g_nano = 288,
        t4g_micro = 289,
        t4g_small = 290,
        t4g_medium = 291,
        t4g_large = 292,
        t4g_xlarge = 293,
        t4g_2xlarge = 294,

        // Memory optimized
        //   see https://aws.amazon.com/ec2/instance-types/#Memory_Optimized

        r3_large = 339,
        /// <summary>
        /// r3 takes 339 to 343, the highest values here, right after the m3 block.
        /// </summary>
        r3_xlarge = 340,
        r3_2xlarge = 341,
        r3_4xlarge = 342,
        r3_8xlarge = 343,

        /// <summary>
        /// r4 restarts at 193.
        /// </summary>
        r4_large = 193,
        r4_xlarge = 194,
        r4_2xlarge = 195,
        r4_4xlarge = 196,
        r4_8xlarge = 197,
        r4_16xlarge = 198,

        r5_large = 199,
        r5_xlarge = 200,
        r5_2xlarge = 201,
        r5_4xlarge = 202,
        r5_8xlarge = 203,
        r5_12xlarge = 204,
        r5_16xlarge = 205,
        r5_24xlarge = 206,

        /// <summary>
        /// 207 is skipped between r5 and r5a.
        /// </summary>
        r5a_large = 208,
        r5a_xlarge = 209,
        r5a_2xlarge = 210,
        r5a_4xlarge = 211,
        r5a_8xlarge = 212,
        r5a_12xlarge = 213,
        r5a_16xlarge = 214,
        r5a_24xlarge = 215,

        r5ad_large = 216,
        r5ad_xlarge = 217,
        r5ad_2xlarge = 218,
        r5ad_4xlarge = 219,
        r5ad_8xlarge = 220,
        r5ad_12xlarge = 221,
        r5ad_16xlarge = 222,
        r5ad_24xlarge = 223,

        r5d_large = 224,
        r5d_xlarge = 225,
        r5d_2xlarge = 226,
        r5d_4xlarge = 227,
        r5d_8xlarge = 228,
        r5d_12xlarge = 229,
        r5d_16xlarge = 230,
        r5d_24xlarge = 231,

        /// <summary>
        /// 232 is skipped between r5d and r5dn.
        /// </summary>
        r5dn_large = 233,
        r5dn_xlarge = 234,
        r5dn_2xlarge = 235,
        r5dn_4xlarge = 236,
        r5dn_8xlarge = 237,
        r5dn_12xlarge = 238,
        r5dn_16xlarge = 239,
        r5dn_24xlarge = 240,

        r5n_large = 241,
        r5n_xlarge = 242,
        r5n_2xlarge = 243,
        r5n_4xlarge = 244,
        r5n_8xlarge = 245,
        r5n_12xlarge = 246,
        r5n_16xlarge = 247,
        r5n_24xlarge = 248,

        /// <summary>
        /// r6g includes a medium size, which r4 to r5n lack.
        /// </summary>
        r6g_medium = 249,
        r6g_large = 250,
        r6g_xlarge = 251,
        r6g_2xlarge = 252,
        r6g_4xlarge = 253,
        r6g_8xlarge = 254,
        r6g_12xlarge = 255,
        r6g_16xlarge = 256,

        /// <summary>
        /// 257 is skipped between r6g and r6gd.
        /// </summary>
        r6gd_medium = 258,
        r6gd_large = 259,
        r6gd_xlarge = 260,
        r6gd_2xlarge = 261,
        r6gd_4xlarge = 262,
        r6gd_8xlarge = 263,
        r6gd_12xlarge = 264,
        r6gd_16xlarge = 265,


        // Compute optimized
        //   see https://aws.amazon.com/ec2/instance-types/#Compute_Optimized

        c1_medium = 315,
        /// <summary>
        /// c1 and c3 take 315 to 321, and 322 to 327 carry no member.
        /// </summary>
        c1_xlarge = 316,

        c3_large = 317,
        c3_xlarge = 318,
        c3_2xlarge = 319,
        c3_4xlarge = 320,
        c3_8xlarge = 321,

        /// <summary>
        /// c4 starts at 7, the lowest id after Unknown; 1 to 6 carry no member.
        /// </summary>
        c4_large = 7,
        c4_xlarge = 8,
        c4_2xlarge = 9,
        c4_4xlarge = 10,
        c4_8xlarge = 11,

        c5_large = 12,
        c5_xlarge = 13,
        c5_2xlarge = 14,
        c5_4xlarge = 15,
        /// <summary>
        /// c5 uses 9xlarge and 18xlarge steps where other families use 8xlarge and 16xlarge, so
        /// sizes do not follow one shared list.
        /// </summary>
        c5_9xlarge = 16,
        c5_12xlarge = 17,
        c5_18xlarge = 18,
        c5_24xlarge = 19,

        /// <summary>
        /// 20 is skipped between c5 and c5a.
        /// </summary>
        c5a_large = 21,
        c5a_xlarge = 22,
        c5a_2xlarge = 23,
        c5a_4xlarge = 24,
        c5a_8xlarge = 25,
        c5a_12xlarge = 26,
        c5a_16xlarge = 27,
        c5a_24xlarge = 28,

        c5ad_large = 29,
        c5ad_xlarge = 30,
        c5ad_2xlarge = 31,
        c5ad_4xlarge = 32,
        c5ad_8xlarge = 33,
        c5ad_12xlarge = 34,
        c5ad_16xlarge = 35,
        c5ad_24xlarge = 36,

        c5d_large = 37,
        c5d_xlarge = 38,
        c5d_2xlarge = 39,
        c5d_4xlarge = 40,
        c5d_9xlarge = 41,
        c5d_12xlarge = 42,
        c5d_18xlarge = 43,
        c5d_24xlarge = 44,

        /// <summary>
        /// 45 is skipped before c5n, which has six members ending at 51.
        /// </summary>
        c5n_large = 46,
        c5n_xlarge = 47,
        c5n_2xlarge = 48,
        c5n_4xlarge = 49,
        c5n_9xlarge = 50,
        c5n_18xlarge = 51,

        // Storage optimized
        //   see https://aws.amazon.com/ec2/instance-types/#Storage_Optimized

        i3_large = 93,
        /// <summary>
        /// i3 takes 93 to 98 with i3_large; 52 to 92 and 99 to 111 carry no member.
        /// </summary>
        i3_xlarge = 94,
        i3_2xlarge = 95,
        i3_4xlarge = 96,
        i3_8xlarge = 97,
        i3_16xlarge = 98,
    }
}
