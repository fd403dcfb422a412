		//过流保护：降低输出
		A	=	ISNESE_IN;
		ADC_Read();
		if (OCSubDutyBit && ADC_Val > OVERCURRENTADCVAL && SB_rpm > 0)	SB_rpm--;
		//过温保护
		A	=	TSNESE_IN;
		ADC_Read();
		if (OverTempBit && ADC_Val < OVERTEMPTAGE_ADCVAL)	FanProtectBit = 1;
