		//过压、欠压保护，回到恢复值之内后解除
		A	=	VSNESE_IN;
		ADC_Read();
		if (OverVoltBit && ADC_Val > OVERVOLTAGEADCVAL)		FanProtectBit = 1;
		if (UnderVoltBit && ADC_Val < UNDERVOLTAGEADCVAL)	FanProtectBit = 1;
		if (ADC_Val < OVERVOLTAGE_RS_ADCVAL && ADC_Val > UNDERVOLTAGE_RS_ADCVAL)	FanProtectBit = 0;
