/// <summary>
/// The project options of the demo program, fixed at protection time like the rest of a
/// protected build: the key and vector that decrypt them and the encrypted options XML, all base64.
/// </summary>
internal static class SelfHashProvider
{
	/// <summary>
	/// These three values only work together. A new key or vector means encrypting the options XML
	/// again with it. The key is 32 base64 characters with no padding, which is 24 bytes.
	/// </summary>
	public static string GetProjectOptionsKey()
	{
		return "hpNCMHtQDFEk8qMwQ7ITHNijWmbOkzBi";
	}

	/// <summary>
	/// 24 base64 characters ending in two padding characters decode to 16 bytes.
	/// </summary>
	public static string GetProjectOptionsVector()
	{
		return "Uqi3jHqcP9dyo36a3hn/0A==";
	}

	public static string GetProjectOptionsEncrypted()
	{
		// The pieces join into one base64 string, and the line breaks exist only for length. Any
		// changed, dropped or added character changes the decoded bytes, so decryption fails or
		// gives other data. The total length must stay a multiple of four for
		// Convert.FromBase64String to accept it.
		return "kwcxmuPoyQmS/pt0fzTMnEq3tT6uP3QKku73FdPFEXOUjrHJVPeJG2lij93fezjh7qH2bf5GOx44n3+6pgvgHyn1NRXYl7n8g/fW"
			+ "jYIIJProG2tA1b97Re1h6L1FSmjvikKaKyuAiwwOfm9Lc8ap0Wt6HmWSQ4ycfJu2B8a11Pw0IGmm0a0WWpzGFSkorBsqddtDak4/"
			+ "YCZlfFdnab9D7MS1sokPvaGfgCuIvfJL+AmjsxTeQW0VOuUcP52g84LgYsI86JXj0FYDzscAPWarXkKWgAdq+7JEWlVDUNzX1SNj"
			+ "FmiL6Ev1OTvmALDT5wQvfCx7FKUF9STCz+1kDqYy9gkQ9714wmDNIlp62qibr52SHNS4a1SmAiWa5sDU9D02oPssO+ZZdNZ7wFQL"
			+ "Uj1UokV30dfXdK2rW1ckVkRa7Bad2V1EJXq3ZAOug3layb6NajRyxHEytvqWG6IzZwBs/WnE2Eg+OvGxqs3A+y88jB6jNXTZU9Tk"
			+ "Opf1U2lVe1Vr9inn9EA13S3HCX9cxQEx//ukaTdbv4QlQnRP6kwVZcYkYjRihDktWBfJKKcX2MunMxDlCUVP/43z0lstz4aNsIad"
			+ "fgJvq5HCLGB0aj4UoFFctFcqyRnFqSb6LhkYTDzMRSzPh7h9B8nqS8BrzixzipEvxuE74hAJvsqnDB39evC+mh3smrIc7idJjeMg"
			+ "/7GsiAnToc5G5y+Ai789CvBVgzB4Wcfxn7o1Bcib+6Cv9ba0XLUychSKYos/ds7nP1S9lHvRvSfxjZqhTDEByYv5VQqOUnA5imZp"
			+ "IQiBfr9wLm/Tt4ChWLsSRO2pjB5R7//xjuyvqgSosb5ny5iyAv5e+fZDPkXEeUVP+iDi1nMiFKRLUkgGko/Y4lcDumy4b58NJqd8"
			+ "BwHweOrCf48mr7ySgnk7/sg2dgLkoX29cX/KskOndCOnr+BcWTiJqdSWku4dmoqjSibiwHPo6CVf2KJoPaC06bcjzWvzoFx6SfmQ"
			+ "XRZAWZNJAziST/Z5SIEnpv+b1LNcza/IYneTPRcrJ1Dr6+r65m1uPQvWoODXWSGWE0vFSJA+JblOdMu7cBjI63j9/mxL3oizEfSJ"
			+ "lY3aEY9juxBYivLHAUjWH9fF27L1rLsDHfgPXhEPJ378y2ndyNbYVKlnGrc7meDvUBgoQEoDZ6+nU3r3n//M64dAkRAwiv2RkYYl"
			+ "UbgwSIsVaXPUbqpkdArFOcVr/FpRHdL+WDy02IHRSRsahAFvjItf3gT9E9tGvPpeVPBegQ476vUKD/HAAFT6NwMU1PgEcLmaBhuN"
			+ "trChxYIUblKwzYwmQ7Sdud+M8F0zF7AKjUG1Rw6g/kjQNXa/q4bNJlZzceYjI6hdFaVCF15qKAKiEN9WghDwlLBnLgZlMyz+q7tn"
			+ "OJ/nnkGoesmRTYddiHALtmVP7Eph4i9fRWcnhUL7YeqWmmMYL8MYD1TV+B+S0040l+yPa3foeFZCpMRdEMxJZqCC6oV7dJQrgezw"
			+ "+7HgFwLndMGwYoA42xmAHT8rhf68g9Po3rcRJZMq/CwEzbLei8Yzj9XrXuWlOsNADV60jE65woMk/FHNgOlQQI2/TPejhv02nVrw"
			+ "hxK7eMPLjEZzJB+92zxp0xT+5OdHfJPW0zhYqmpJBUgjR40v91w3dkHivRE3Ic2rtCGv2QZU2BnVubhcnssIcdRldR9Xef3R/JWa"
			+ "kuvaT0OXnrSaiBZFyZgfD1y66UFLV90w4fNvsBhDjnyCFqLF7YSSJlht6sGRGrF5nwzYeVGB3TcMjONVv7/2Za3MpdSS9vcyHu5h"
			+ "0ngCDAnaM2hmZ2GLUHAYXkavlzLeTiZ70zmcd0lAG8S4M5JCIomeMOxS4pzzXXuQmUN/wude69OpOoCNvU08jhl+YMDSNl4Rfh9I"
			+ "dgnMOSilATzGkgNpC6VS/oHLJGY3pSVzM+Su3G+Mgorku2SbiHbvUIs2fbKQ9xGn7lr9rCqmcio7z5GvvE6K9qZ/Log+0DUJI4oT"
			+ "hy1xkwN1eT73DGynnYz6h+OIc4hMUuQPGD+ZjY3nHz/GzKFN7e8lsM+UYyMASMkvqr5BZD3yZpTaGdA355K2Yq84pXj+FS/awSpZ"
			+ "dDpgTzkcSjP24/+6Vl/8Bu85i4nTAvTN/BUC8GoDQw7Wbxe8TIsLBRbls1JlK9zf+0RcWR8XodNKHw9gLsJcTegfvjqUccBsSUJG"
			+ "2c+GDxAZRR+zHYo5ikVAOxSH6iJrBJMfCSc3ZjqprwkH7wOY8rwPzbd9xQg2dfmWWae/ul0/r43/D3T+jzMGllYxj9sETt9v+od3"
			+ "xPhnGDgmk3aoUxjjw05gfBx5fmktfXm1dghQRzPa58yY6whJBHllXTO+EWa/0Ls6wiAMmp1+W1MHPuCvgXyhozoxMHkfwuH0/bIw"
			+ "naLED66iHP0vARC0CounJz1xn1MJvcH4HxPQmzG0fhdEhGYJnc0IdMXoWZQUuyaVbFwFxCwvXV6nIVI93pi+yFpkMRQ3i/Pk/Mt+"
			+ "jxjTAtrFkYZc7vFXGkG3ZEPbAuJS9o0NAU8TO2bAYUCEDfCWtFxWoFPMEcQd3kxxEQ7nfcNttcgFO9Qn6DrMXZpV5GhmjoLHDJnW"
			+ "oHYGUS5DzxbDdgqSGsSHN/SqbPOJfSUZO2Fm/1OQFNCtQxXE/rCO1HUre0XODN/eE+ZpzKhn2AToJRJTTksqLpKpgqLABun4pdYT"
			+ "/YccqqjYsvscwThj3jWSawimCmn28FZtq1H7FcwTARIZpZApAIEsgDRloKR7NGFOZgycKs+I9AkiDFhncepueFKfC6ag+p4FXo/t"
			+ "ciOI7GxKIqidRPhBOJTFBOUZgWl6vOhAbLaHaZo1a8NYG6MX8KNxCMS1MJXpFCQjmxXAFhxtCetd8M1pvMY3qtfnl6v+QO15hDTf"
			+ "bM/Bu9W+TsOKzY0h615peLCSqb0zKGcW+ziejC2eiYsABXygr2nSWPq02VhMdDBl896kErquPy/R2utjykgixiRAKLxJXfESOgEp"
			+ "xiN64S5IO/LHEPOBPoLZISCAGoBRradoL01vM7JIsUYQdFglsJc91olb/gTcgcqq6ZZ8eOjo3bJTjJkHgtMggzIGqOMP8GbfX7wY"
			+ "MlfNtVVl5/puwfcJdh3MYXddxxILkanvwT/K2KfCqDy5FiyHuEiXyIdKJM3T+Fu8N+7oxvZHCdOZAw8xyOgMIUzTmWQJMj5aamTh"
			+ "gy4uUCidlFSz5SiAuKtsQpYKn8qMiP/OT2Yr0IHFIomDCSiY8eSGSN9oSd8FOi/8+F1X+4Ki8CWpvQumVlNtqBGc79l1CJ5HzRMs"
			+ "uh/GybIo74pV77LNg5UadAgoaifqniXNJ+civTL3kWTKYRETTkKmg5CYq5vOeFMD1JQ4OtI0Iahu+Ce2Lc+ubf3VITKuno3zsvoj"
			+ "dXPgiHwGvZyrNv+MsFy9/trk+OLgFKd8mZXzdiYk92uGaMRGTLo/sJUKXbNgl/xaRzciUvL2J5PxD0WxADtJUTCmfqYHnUN4m4qI"
			+ "dh7fzY3mSb1ibPXvwrvrsHKKWdExzdWiQoJX21CsJPZ2J+ksXpXUEfVUaSw1bcHRO7uyNRLwu5SQdLD0Hr+Ee4H0QIQd22+nfbMj"
			+ "kcHTut/Im+t5UF/wHmmabCrRGTxDK75qz2PJxnPjy1rrVHFv84ZtNQzplceYWcMwzQO3UKL+CK1eYLkdx19n0zfPgDoLPd7DzUYs"
			+ "eDiQ690gKJkiDqes+OwbtIojoaVDW7CdvQ+/FhSC6S4MzJRIPY+XZOzaIvgQAE06tJ4XrrtpVwncWaDnJ1q9ZF2haFu/XjOLxvyr"
			+ "5owCxHcjLTwX6AuUcxgtv57sitAwmI0xKSn1llEwg7rbL+nOO2CgF3gCj1iy+7AGva+kUQy4mtu2RpWLDw40FYOgQYYV/bxrZucD"
			+ "EBFcomdpcq1Dc7eW1RwMC/X6C4uZ3IJ6YDB4hbcICOewbWF3srqeJedLwyEQI8thHWdar5ZbA2OujaP+V5LeAkqvxpc3RPLh+Pcd"
			+ "PFCJAOtgLAGGl/LkPXo/xD4hZOgvYfRup6wWJmNSJM1GT4ZE3h3bWP1IEkcMRl6HCrkIROsEkzIrjJpkwE+af1v0iI8Y8yDtr967"
			+ "VRXcc1BqiyT3CH7+2mUmVPWSOvONvzJ5EVZzctS/va6autymRTx7vLwttrPt0K/nK5kbrJFVLOc6G/cRPQ==";
	}
}
